/*
 * Opens one of five UI panel prefabs chosen by button index, playing a click sound if sound is on,
 * then parents it under the content panel and tweens it to the local origin. The public flag
 * allows one panel until it is reset to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUp : MonoBehaviour {
	public static PanelUp panelUpInstance;
	public GameObject settingsPanel;
	public GameObject spinnerPanel;
	public GameObject shopPanel;
	public GameObject userInfoPanel;
	public GameObject userRegPanel;
	public Transform contentPanel;
	public AudioClip btnClickAudio;
	public bool panelCreated;

	private GameObject panel;

	void Start () {
		// Static handle is null until Start runs.
		panelUpInstance = this;
	}

	public void PanelButtonClick (int index) {
		if (UserInfo.hasSound == 1) {
			this.GetComponent<AudioSource>().clip = btnClickAudio;
			this.GetComponent<AudioSource>().Play();
		}

		// An index outside 0–4 keeps the previously chosen panel.
		switch(index) {
		case 0:
			panel = settingsPanel;
			AdMediator.showInterstitial();//after settings create ads
			break;

		case 1:
			panel = spinnerPanel;
			break;

		case 2:
			panel = shopPanel;
			break;
		
		case 3:
			panel = userInfoPanel;
			break;

		case 4:
			panel = userRegPanel;
			break;
		}

		if (!panelCreated) {
			GameObject go = Instantiate(panel) as GameObject;
			// Passing false keeps the prefab's local position, so the tween starts from there.
			go.transform.SetParent(contentPanel, false);

			panelCreated = true;
			MovePanelUp(go);
		}
	}
	void OnApplicationPause(bool paused) {
		Debug.Log("OnApplicationPause");
		// Ad shows on resume only.
		if(!paused)
		{
			AdMediator.showInterstitial();
		}
	}


	void MovePanelUp (GameObject go) {
		iTween.MoveTo(go, iTween.Hash(
			"z", 0f,
			"x", 0f,
			"y", 0f,
			"islocal", true));
	}
}
