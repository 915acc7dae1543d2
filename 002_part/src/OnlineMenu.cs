/*
 * Runs the online matchmaking screen over Photon: it connects, shows a find-opponent button once
 * connected, and on request joins a random room or creates a two-player room. The room creator
 * waits second by second for an opponent while a countdown text runs. It then loads the online
 * game scene, offers a retry on timeout, or stops when cancelled. The shared stop flag ends both
 * the countdown and the wait loop, and both read waitingTime as their limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OnlineMenu : Photon.MonoBehaviour {

	public Text connectionStatus;

	public GameObject  findOpponentButtonGO,retryButtonGO,cancelButtonGO;

	public GameObject findOpponentObject,cancelObject,retryObject,reloadObject;

	public Text expectedText,expectedTimeText;

	public Sprite buttonNormal,buttonClicked;

	public GameObject requiredCoinGO,invalidCoinsGO;

	private bool connectFlag;

	private bool stop;

	private bool reconnect;

	private string roomName="myRoom";

	private int waitingTime;

	/// <summary>
	/// Any connection left from an earlier scene is dropped first, and a fresh connect is started
	/// when the peer is in its initial created state: here, or in Update once the drop is done.
	/// </summary>
	void Awake(){
		if (PhotonNetwork.connected) {
			PhotonNetwork.Disconnect ();
			reconnect = true;
		}
		PhotonNetwork.automaticallySyncScene = true;
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated) {
			PhotonNetwork.ConnectUsingSettings ("0.9");
		}

		// With no name yet, the stored player name is used, or else Guest plus a number from 101
		// to 9999, since the integer Random.Range excludes its upper bound. Only the text before
		// the first space is kept.
		if (string.IsNullOrEmpty (PhotonNetwork.playerName)) {
			PhotonNetwork.playerName = NormalizeName(string.IsNullOrEmpty(UserInfo.PlayerName) ? "Guest" + Random.Range (101, 10000) : UserInfo.PlayerName);
		}
	}

	void Start () {
		
		connectFlag = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The room name is myRoom followed by the user's UniqueID, or by a random number from 100
		// to 99999 when the ID is 0.
		roomName +=  (UserInfo.UniqueID != 0) ? UserInfo.UniqueID.ToString() :  Random.Range (100,100000).ToString ();

		findOpponentObject.SetActive (false);
		retryObject.SetActive (false);
		cancelObject.SetActive (false);
		reloadObject.SetActive(false);
		expectedText.gameObject.SetActive (false);
		expectedTimeText.gameObject.SetActive (false);

		findOpponentButtonGO.GetComponent<Image>().sprite = buttonNormal;
		retryButtonGO.GetComponent<Image>().sprite = buttonNormal;
		cancelButtonGO.GetComponent<Image>().sprite = buttonNormal;

		stop = false;
	}
		
	void Update () {
		if (!PhotonNetwork.connected) {
			if (PhotonNetwork.connecting) {
				Debug.Log ("Connecting to " + PhotonNetwork.ServerAddress);
			} else if (reconnect) {
				// After the disconnect in Awake, the new connect starts only once the peer has
				// returned to its created state.
				if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated) {
					reconnect = false;
					PhotonNetwork.ConnectUsingSettings ("0.9");
				}
			} else if (PhotonNetwork.connectionState == ConnectionState.Disconnecting || PhotonNetwork.connectionState == ConnectionState.Disconnected) {
				findOpponentObject.SetActive (false);
				retryObject.SetActive (false);
				cancelObject.SetActive (false);
				expectedText.gameObject.SetActive (false);
				expectedTimeText.gameObject.SetActive (false);
				connectionStatus.gameObject.SetActive (false);
				reloadObject.SetActive(true);
			}
				
		} else if(connectFlag == false) {
			connectionStatus.gameObject.SetActive (false);
			findOpponentObject.SetActive (true);
			findOpponentButtonGO.GetComponent<Image>().sprite = buttonNormal;
			expectedText.gameObject.SetActive (true);
			expectedTimeText.gameObject.SetActive (true);
			waitingTime = 115 + Random.Range (3,25);
			SetTimeText (waitingTime);
			connectFlag = true;
		}

		//Force go back on android back button clicked.
		if (Input.GetKeyDown(KeyCode.Escape))
			GoBack ();
	}

	string NormalizeName(string uname){
		string pName = string.Empty;
		char[] spacer = {' '};
		string[] splitStr = uname.Split (spacer) ;
		return splitStr [0];
	}

	public void FindOpponent(){
		// A search needs at least 50 silver coins; this method only checks the balance and does
		// not deduct it.
		if (UserInfo.SilverCoin >= 50) {
			stop = false;
			findOpponentButtonGO.GetComponent<Image> ().sprite = buttonClicked;
			findOpponentObject.SetActive (false);
			cancelObject.SetActive (true);
			cancelButtonGO.GetComponent<Image> ().sprite = buttonNormal;
			StartCoroutine (StartCountDown ());
			JoinRoom ();
		} else {
			requiredCoinGO.SetActive(false);
			invalidCoinsGO.SetActive (true);
		}
	}

	public void RetryToFind(){
		stop = false;
		retryButtonGO.GetComponent<Image> ().sprite = buttonClicked;
		cancelObject.SetActive (true);
		retryObject.SetActive (false);
		cancelButtonGO.GetComponent<Image> ().sprite = buttonNormal;
		StartCoroutine (StartCountDown ());
		JoinRoom ();
	}
		
	public void CancelClicked(){
		cancelObject.SetActive (false);
		cancelButtonGO.GetComponent<Image> ().sprite = buttonClicked;
		// The countdown and the wait loop end here, so a new search does not run beside them.
		StopAllCoroutines ();
		stop = true;
		findOpponentObject.SetActive (true);
		retryObject.SetActive (false);
		findOpponentButtonGO.GetComponent<Image>().sprite = buttonNormal;
		waitingTime = 115 + Random.Range (3,25);
		SetTimeText (waitingTime);
		if (PhotonNetwork.inRoom) {
			PhotonNetwork.LeaveRoom ();
		}
	}

	public void ReloadScene(){
		reloadObject.SetActive (false);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void CreateRoom(){
		PhotonNetwork.CreateRoom(roomName, new RoomOptions() { maxPlayers = 2 }, null);
	}

	public void JoinRoom(){
		// JoinRandomRoom returns false when the request cannot be sent. The failure handler is
		// then called directly, so a room is created just as when Photon reports no free room.
		if (!PhotonNetwork.JoinRandomRoom ()) {
			OnPhotonRandomJoinFailed ();
		}
	}

	/// <summary>
	/// Only the creator of a room runs the opponent wait; a client that joined an existing room
	/// just logs here.
	/// </summary>
	public void OnCreatedRoom()
	{
		Debug.Log("OnCreatedRoom");
		StartCoroutine (WaitForOpponent ());
	}
		
	public void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom. Room Name = " + PhotonNetwork.room.name);
	}
		
	public void OnPhotonCreateRoomFailed()
	{
		Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
	}
		
	public void OnPhotonJoinRoomFailed(object[] cause)
	{
		Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
	}
		
	public void OnPhotonRandomJoinFailed()
	{
		Debug.Log("OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
		CreateRoom();
	}


	public void GoBack(){
		PhotonNetwork.automaticallySyncScene = false;
		if (PhotonNetwork.inRoom) {
			PhotonNetwork.LeaveRoom ();
		}
		SceneManager.LoadScene ("User Home");
	}
		

	IEnumerator WaitForOpponent(){
		int s = 0;
		// opponentTookOverTime is 5 to 60 seconds. Special mode stays on unless a roll of 1 to 100
		// is a multiple of 6, which is true for 16 of the 100 values.
		int opponentTookOverTime = Random.Range(5,61);
		bool goToSpecialMode = true;

		if ((Random.Range(1,101) % 6) == 0) {
			goToSpecialMode = false;
		}

		while (!stop && PhotonNetwork.room.playerCount != 2) {
			Debug.Log ("Waiting for opponent...");
			yield return new WaitForSeconds (1f);
			s++ ;
			// On timeout the retry button replaces the others, a new wait time is drawn for the
			// next try, and the room is left.
			if (s > waitingTime) {
				findOpponentObject.SetActive (false);
				cancelObject.SetActive (false);
				retryObject.SetActive (true);
				waitingTime = 115 + Random.Range (3,25);
				SetTimeText (waitingTime);
				if (PhotonNetwork.inRoom) {
					PhotonNetwork.LeaveRoom ();
				}
				yield break;
			}else if(s > (waitingTime - opponentTookOverTime) && goToSpecialMode){
				PhotonNetwork.room.visible = false;
				PhotonNetwork.LoadLevel ("mainGameOnline");
			}
		}
		if (stop) {
			yield break;
		}
		if (PhotonNetwork.room.playerCount == 2) {
			PhotonNetwork.LoadLevel ("mainGameOnline");
		}

	}

	[PunRPC]
	void MakeAutoSyncSceneOff(bool val){
		PhotonNetwork.automaticallySyncScene = false;
	}
		
	/// <summary>
	/// Counts down from the value waitingTime has at start, one step per second, and ends early
	/// once stop is set.
	/// </summary>
	IEnumerator StartCountDown(){
		
		int s = waitingTime;
		while (s > 0) {
			if (stop) {
				yield break;
			}
			yield return new WaitForSeconds (1f);
			s--;
			SetTimeText (s);
		}
	}

	/// <summary>
	/// Formats seconds as zero-prefixed minutes and two-digit seconds, so 125 gives 02 : 05 and 130
	/// gives 02 : 10.
	/// </summary>
	void SetTimeText(int timeRemaining){
		int r = timeRemaining % 60;
		expectedTimeText.text = "0" + timeRemaining / 60 + " : ";
		if (r / 10 > 0) {
			expectedTimeText.text += string.Empty + r;
		} else {
			expectedTimeText.text += "0"+ r ;
		}
	}
}
