using UnityEngine;
using UnityEngine.UI;
public class ActiveHandController : MonoBehaviour {

	public Image hover;
	// Use this for initialization
	void Start () {

		hover.fillAmount = 0f;

	}
	
	// Update is called once per frame
	void Update () {
	// Adds 0.1 per second, so one full sweep takes ten seconds.
	hover.fillAmount += 0.1f * Time.deltaTime;
		if (hover.fillAmount==1f) {
			hover.fillAmount = 0f;
		
		}
	}
}
