using UnityEngine;

public class AnimatingObject : MonoBehaviour {

	public GameObject go;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AnimateButton(){
		Debug.Log ("Hover Effect");
		// Scales to 110 percent; nothing here scales back down.
		iTween.ScaleTo (go, iTween.Hash ("x", 1.1f, "y", 1.1f));
	}
}
