/*
 * May show a rating prompt on scene start based on a stored counter. ShowFiveStarPanel instead
 * slides a panel prefab into contentPanel.
 */
using UnityEngine;

public class FiveStarPanel : MonoBehaviour {
	public GameObject fiveStar;
	public Transform contentPanel;
	// Use this for initialization
	void Start () {
		int count = PlayerPrefs.GetInt(NativeStorageManager.countHowManyTimes);
		// Needs a count above 7 that is even, then a one-in-three chance, since Random.Range(1,4)
		// returns 1 to 3. A count of 8 qualifies but 9 does not.
		if((count > 7 && count%2==0) && Random.Range(1,4)==2)
		{
			RatePlugin.show("com.official.cards29");
			PlayerPrefs.SetInt(NativeStorageManager.countHowManyTimes,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ShowFiveStarPanel()
	{
		GameObject obj = Instantiate(fiveStar);
		// Passing false keeps the prefab's local transform under contentPanel, so the tween below
		// moves it to the parent's local origin.
		obj.transform.SetParent(contentPanel,false);
		iTween.MoveTo(obj,iTween.Hash("z",0f,"x",0f,"y",0f,"islocal",true));
	}
}
