/*
 * XP is awarded two ways here. AnimatingXpTextPrefab adds to a local level counter and shows a
 * floating "N XP" label that is destroyed after five seconds. UpdateXP adds totalXp to
 * UserInfo.XP, checks it against a level threshold, and saves XP and level through
 * NativeStorageManager and PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class XpController : MonoBehaviour {

	public static XpController instance;
	public int fullGameWinXp=30;
	public int perRoundWinXp =10;
	public int perRoundWinPartnerXp=5;
    public int smallCallXp = 5;
    public int bigCallXp = 10;
    public int marriageXp = 20;
    public int doubleWinXp = 25;
    public int reDoubleWinXp = 50;
    public int singleHandWinXp = 40;
    public int allPeatWinXp = 35;
    public int totalXp=0;

	private int nextlevelXp=100;
	private int prevlevelXp=0;
	private int nextLevel=1;
	private int currentxp=0;

	public GameObject xpPrefab;
	public Transform contentPanel;


	void Start () {
	
	}
	

    public void AnimatingXpTextPrefab(int xpValue)
    {

        XPCounter(xpValue);
        GameObject xpObj = Instantiate(xpPrefab);
        xpObj.transform.SetParent(contentPanel, false);
        Text xplabel = xpObj.transform.GetChild(0).GetComponent<Text>();
        xplabel.text = xpValue.ToString() + " XP";

        iTween.MoveTo(xpObj, iTween.Hash("z", 0f, "x", 0f, "y", 500f, "time", 15f, "islocal", true));
        StartCoroutine(DestroyXpPrefab(xpObj));
    }

    IEnumerator DestroyXpPrefab(GameObject xpre)
    {
        yield return new WaitForSeconds(5f);

        Destroy(xpre);
    }

	public void StoringInGameXpInLocalStorage()
    {

    }


	public void XPCounter(int txp)
    {
        this.currentxp = this.currentxp + txp;

        // Only one level is gained per call, and each new threshold is the old one times the new
        // level number. For example, gaining 250 from 0 raises nextLevel to 2, the threshold to
        // 200 and leaves currentxp at 150.
        if (this.currentxp >= this.nextlevelXp)
        {
            this.prevlevelXp = this.nextlevelXp;
            this.nextLevel++;
            this.nextlevelXp = this.nextlevelXp * nextLevel;
            this.currentxp = this.currentxp - this.prevlevelXp;
        }
    }

    public void UpdateXP()
    {
        // totalXp is added on every call and is not cleared here.
        UserInfo.XP += totalXp;

        int U_Level = UserInfo.Level+1;

        Debug.Log("Current Level is "+UserInfo.Level + " and LIMIT :"+U_Level + " XP :"+UserInfo.XP);

        int hightnessXp=0;

        // The threshold is the sum of i*100 for i from 1 to Level+1, so Level 2 needs 100+200+300
        // = 600 XP.
        for (int i = 1; i <= U_Level; i++)
        {
            hightnessXp = (hightnessXp+(i*100));
        }

        Debug.Log("Next Level XP :"+ hightnessXp);

        // At most one level is gained per call, and the XP left over carries into the new level.
        if (UserInfo.XP >= hightnessXp)
        {
            int XPLeft = (UserInfo.XP -hightnessXp);
            UserInfo.Level += 1;
            UserInfo.XP = XPLeft;

            Debug.Log("Upgraded XP : "+XPLeft+" & Level :" + UserInfo.Level);

            NativeStorageManager.nativeInstance.SyncUserXp();
            NativeStorageManager.nativeInstance.SyncUserLevel();
            // Both the native store and PlayerPrefs receive the updated values.
            PlayerPrefs.SetInt(NativeStorageManager.UserXP, UserInfo.XP);
            PlayerPrefs.SetInt(NativeStorageManager.UserLevel, UserInfo.Level);

        }
        else
        {
            NativeStorageManager.nativeInstance.SyncUserXp();
            PlayerPrefs.SetInt(NativeStorageManager.UserXP, UserInfo.XP);
        }
    }

}
