/*
 * Closes popup panels when their buttons are pressed. A click sound plays if the user's sound
 * setting is on. The matching controller's created flags are cleared so that controller can open a
 * panel again. The panel then slides down and is destroyed. Both controllers are looked up by
 * object name once, in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CancelController : MonoBehaviour {

    public GameObject panel;
    private PanelUp pan;
    private MessagePanelTextController msgCon;
    float animateTime = 2.0f;

	// Use this for initialization
	void Start () {
        // GameObject.Find returns null when no object has that name, so GetComponent throws; the
        // catch logs it and leaves the field null, which the cancel methods check before use.
        try
        {
            pan = GameObject.Find("Panel Control").GetComponent<PanelUp>();

        }
        catch (System.NullReferenceException exception)
        {
            Debug.Log("Boo!! " + exception.StackTrace);
        }

        try
        {
            msgCon = GameObject.Find("Message Panel Controller").GetComponent<MessagePanelTextController>();
        }
        catch (System.NullReferenceException exception)
        {
            Debug.Log("Boo!! " + exception.StackTrace);
        }
    }
	
    public void CancelMessage()
    {
		if (UserInfo.hasSound == 1) {
			GetComponent<AudioSource> ().Play ();
		}
        if(this.msgCon != null)
        {
            msgCon.panelCreated = false;
            msgCon.msgPanelCreated = false;
        }
        StartCoroutine(PanelDown(panel));
    }

    public void CancelButton()
    {
		if (UserInfo.hasSound == 1) {
			GetComponent<AudioSource> ().Play ();
		}
        if (pan != null)
        {
            pan.panelCreated = false;
        }

        StartCoroutine(PanelDown(panel));
    }

    /// <summary>
    /// Moves the panel to local y -1550 over animateTime seconds, and destroys it one second after
    /// the move starts.
    /// </summary>
    IEnumerator PanelDown(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("z", 0,"x",0f,"y",-1550f ,"time", animateTime,"islocal",true));
        yield return new WaitForSeconds(1.0f);
        Destroy(go);
    }

    public void CancelDialoguePop(GameObject go)
    {
        go.SetActive(false);
    }

	public void GoToPlayStore(){
		CancelMessage ();
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
	}
}
