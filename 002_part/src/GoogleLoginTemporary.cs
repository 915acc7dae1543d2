/*
 * Shows a fixed notice that Google login is not available yet, by cloning a message panel prefab
 * under contentPanel and filling in its parts. The prefab's first child must hold at least five
 * children in a set order: title text at index 1, message text at 2, image at 3 and the dismiss
 * button at 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoogleLoginTemporary : MonoBehaviour {

	public GameObject messagePanel;
	public Transform contentPanel;

	GameObject msgBoard;
	Text titleText;
	Text msgText;
	Image img;
	Sprite image;
	bool gotIt;
	GameObject gotItBtn;
	public Sprite maintainanceImage;

	GameObject panelBoard;

	string title = string.Empty;
	string msg = string.Empty;

	void Start () 
	{
	
	}

	public void ShowMessage()
	{
		title = "Keep Patience!!";
		msg = "Google Login Will Be Available Soon.\nYou Can Try Facebook Or Create a beldaDex Account.";
		gotIt = true;
		panelBoard = (GameObject)Instantiate (messagePanel);
		// Passing false keeps the panel's local layout instead of its world position when it is
		// parented under the UI.
		panelBoard.transform.SetParent (contentPanel, false);
		iTween.MoveTo (panelBoard, iTween.Hash ("z",0f, "x", 0f, "y", 0f));
		msgBoard = panelBoard.transform.GetChild (0).gameObject;
		msgText = msgBoard.transform.GetChild(2).GetComponent<Text> ();
		msgText.text = msg;
		titleText = msgBoard.transform.GetChild(1).GetComponent<Text> ();
		titleText.text = title;
		img = msgBoard.transform.GetChild (3).GetComponent<Image> ();
		img.sprite = maintainanceImage;
		gotItBtn = msgBoard.transform.GetChild (4).gameObject;
		gotItBtn.SetActive (gotIt);
	}

  
}
