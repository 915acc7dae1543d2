/*
 * Slides the score board between two local x positions over one second and swaps which of the in
 * and out buttons is shown, sliding the board in at Start; it can also grow a child image up from
 * zero scale.
 */
using UnityEngine;

public class UIAnimationController : MonoBehaviour 
{
	public GameObject gameState;
	public GameObject inBtn;
	public GameObject outBtn;
	// Use this for initialization
	void Start () 
	{
		ScoreBoardSliderIn ();
	}	


	public void ScoreBoardSliderIn()
	{
		// In the slid-in state the board sits at local x -255, and slid out at -540; y stays at
		// 230.5 in both.
		iTween.MoveTo (gameState,iTween.Hash("x",-255f,"y",230.5,"z",0,"time",1.0f,"islocal",true));
		outBtn.SetActive (true);
		inBtn.SetActive (false);
	}

	public void ScoreBoardSliderOut()
	{
		iTween.MoveTo (gameState,iTween.Hash("x",-540f,"y",230.5,"z",0,"time",1.0f,"islocal",true));
		outBtn.SetActive (false);
		inBtn.SetActive (true);
	}


	public void BarImageFadeIn(GameObject go)
	{
		// Only the first child is scaled, from 0 up to full size over three seconds.
		GameObject temp = go.transform.GetChild (0).gameObject;
		temp.transform.localScale = new Vector3 (0f,0f,1f); 
		iTween.ScaleTo (temp, iTween.Hash ("x", 1.0f, "y", 1.0f, "z", 1.0f,"time",3f));
	}


}
