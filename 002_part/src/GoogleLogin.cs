using UnityEngine;

/// <summary>
/// Login is empty, so calling it has no effect.
/// </summary>
public class GoogleLogin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LogIn(){
		
	}
}
