/*
 * On Escape, finds the object tagged "GamePanel" and clears the created flags on PanelUp and
 * MessagePanelTextController. It then slides that panel down with iTween and destroys it.
 */
using UnityEngine;
using System.Collections;
public class ExitController : MonoBehaviour {
	public static bool isThereAnyPanel;
	float animateTime = 2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {

			// Returns one tagged object or null, so each key press closes at most one panel.
			GameObject panel = GameObject.FindGameObjectWithTag("GamePanel");
			if (panel != null) {
				PanelUp.panelUpInstance.panelCreated = false;
				MessagePanelTextController.msgPanelControllerInstance.msgPanelCreated = false;
				StartCoroutine(PanelDown(panel));
			}
		}
	}

	IEnumerator PanelDown(GameObject go){
		iTween.MoveTo(go, iTween.Hash("z", 0,
		                              "x", 0,
		                              "y", -1550,
		                              "time", animateTime,
		                              "islocal", true));
		// The panel is destroyed after one second, while the two-second tween is still running.
		yield return new WaitForSeconds (1);
		Destroy (go);
	}
}
