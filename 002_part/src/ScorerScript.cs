using UnityEngine;

public class ScorerScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}



	
	void CheckCallGained()
	{

	    
	}


}
