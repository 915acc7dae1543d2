/*
 * Fetches the configured url once at start and logs the returned text, without parsing it or
 * checking for errors.
 */
using UnityEngine;
using System.Collections;

public class JsonHandling : MonoBehaviour 
{
	public string url;

	// Use this for initialization
	void Start () 
	{
		GetJsonData();
	}
	
	void GetJsonData () 
	{
			WWW w = new WWW(url);
			StartCoroutine(GetData(w));
	}

	IEnumerator GetData(WWW w)
	{
		yield return w;
		Debug.Log(w.text);
	}
}
