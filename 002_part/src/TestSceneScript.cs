/*
 * Slides a scoreboard panel in and out. Each call moves it with iTween to local x -255 (in) or
 * -560 (out) over one second, and shows only the button for the opposite move. Start slides it in;
 * the remaining handlers are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestSceneScript : MonoBehaviour {

	public GameObject slider,inBtn,outBtn;

	private float r;

	// Use this for initialization
	void Start () {
		ScoreBoardSliderIn();

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ScoreBoardSliderIn()
    {
        iTween.MoveTo(slider, iTween.Hash("x", -255f, "y", 245.5, "z", 0, "time", 1.0f,"islocal",true));
		outBtn.SetActive (true);
		inBtn.SetActive (false);
    }

    public void ScoreBoardSliderOut()
    {
        iTween.MoveTo(slider, iTween.Hash("x", -560f, "y", 245.5, "z", 0, "time", 1.0f,"islocal",true));
		outBtn.SetActive (false);
		inBtn.SetActive (true);
    }

    public void SliderCall(float sc)
    {

    }

    public void ConfirmCall()
    {

    }

    public void TestSceneLoad()
    {
    }


}
