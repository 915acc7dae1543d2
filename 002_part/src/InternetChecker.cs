/*
 * Every 200th frame, this probes up to three URLs in turn, stopping at the first that loads
 * without error, and publishes the outcome to UserInfo.hasInternetConnection. The shared
 * hasConnection flag carries each probe's result back to InternetLoop, which decides from it
 * whether to try the next URL.
 */
using UnityEngine;
using System.Collections;

public class InternetChecker : MonoBehaviour {

	int count;
	string urlGoogle = "https://www.google.com";
	string urlFacebook = "https://www.facebook.com";
	string urlbeldadex = "https://www.cardgame.example";
	bool hasConnection;

	// Use this for initialization
	void Start () {
		count = 0;
		hasConnection = false;
	}
	
	// Update is called once per frame
	void Update () {
		count++;
		if (count % 200 == 0) {
			StartCoroutine (InternetLoop());
			// Wraps the frame counter back to zero long before it could overflow an int.
			if (count > 1000000000) {
				count = 0;
			}
		}
	}
	
	IEnumerator InternetLoop(){
		Debug.Log("For " + urlGoogle);
		yield return StartCoroutine(CheckInternet(urlGoogle));
		if (!hasConnection) {
			Debug.Log("For " + urlFacebook);
			yield return StartCoroutine(CheckInternet(urlFacebook));
			if (!hasConnection) {
				Debug.Log("For " + urlbeldadex);
				yield return StartCoroutine(CheckInternet(urlbeldadex));
			}
		}
		UserInfo.hasInternetConnection = hasConnection;
	}
	
	IEnumerator CheckInternet(string url){
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			hasConnection = true;
		} else {
			hasConnection = false;
		}
		Debug.Log("Connection has = " + hasConnection);
	}
}
