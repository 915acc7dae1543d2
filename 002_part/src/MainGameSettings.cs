/*
 * Slides in a settings panel built from a prefab parented under contentPanel. On cancel, it slides
 * the panel down and destroys it a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainGameSettings : MonoBehaviour 
{
	private GameObject panelBoard;

	public GameObject panel;

	public bool settingsPanelCreated = false;

	public Transform contentPanel;

	private float animateTime = 1f;

	public void ClickPanel()
	{
		// The flag keeps a second copy from being created while one is open.
		if(!settingsPanelCreated)
		{
			panelBoard = (GameObject)Instantiate(panel);
			panelBoard.transform.SetParent(contentPanel, false);
			settingsPanelCreated = true;
			this.PanelUp(panelBoard);

			//Run Cancel Function
			GameObject cancelButton = panelBoard.transform.GetChild(1).gameObject;
			// The cancel button is expected to be the prefab's second child.
			cancelButton.GetComponent<Button>().onClick.AddListener(()=>CancelButton());
		}
	}

	void PanelUp(GameObject go)
	{
		iTween.MoveTo(go, iTween.Hash("x", 0, "y", 0, "z", 0, "time", animateTime, "islocal", true));
	}

	public void CancelButton()
	{
		if(UserInfo.hasSound == 1)
		{
			GetComponent<AudioSource>().Play();
		}
		// Cleared before the slide-out ends, so a click during that second creates a new panel.
		// The coroutine keeps its own reference to the old one.
		settingsPanelCreated = false;
		Debug.Log("Panel Created = "+settingsPanelCreated);

		StartCoroutine(PanelDown(panelBoard));
	}

	IEnumerator PanelDown(GameObject go)
	{
		iTween.MoveTo(go, iTween.Hash("z", 0, "x", 0f, "y", -1550f, "time", animateTime, "islocal", true));
		// One second matches animateTime, so the panel is destroyed once its move finishes.
		yield return new WaitForSeconds(1);
		Destroy(go);
	}
}
