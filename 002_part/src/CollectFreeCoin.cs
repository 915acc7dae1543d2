/*
 * Runs an hourly free silver coin reward. A one-hour countdown fills a progress bar once per
 * second, and when the bar is full the collect button and an effect appear. Start restores the
 * countdown from the collection time and the off flag saved in PlayerPrefs. CalculateTime then
 * ticks once a second. Collecting resets the bar, saves the current time, schedules a
 * notification, adds 50 coins and restarts the coroutine. The countdown and off flags are shared
 * between the coroutine and the button handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class CollectFreeCoin : MonoBehaviour {
	private double timer;
	private bool countDownTimer = true;

	public Transform animPoint;
	public GameObject silverCoinAnim;

	public Image coinBar;
	public Text timeText;

	public GameObject collectCoinBtn;
	public GameObject timeShowImage;

	public Text silverCoinText;

	int[] multiplierSeconds = new int[] {
		3600,
		60,
		1
	};

	double unitTime = 3600;
	double currentTime;
	double lastTime;
	string current_time;
	double elapsedTime;

	int isTimerOff = 0;
	float sleepUntil = 0;
	private GameObject cloneEffect;
	public GameObject collectCoinEffect;
	public Transform effectPos;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey (NativeStorageManager.HourlyTimerOff)) {
			isTimerOff = PlayerPrefs.GetInt(NativeStorageManager.HourlyTimerOff);
		}
		if (!Facebook.Unity.FB.IsLoggedIn || !UserInfo.isLoggedInWithEmail || !UserInfo.isLoggedInWithGoogle) {
			collectCoinBtn.SetActive (true);
			timeShowImage.SetActive (false);
		}
		// The countdown only resumes when a collection time is saved and the stored off flag is 0.
		if (PlayerPrefs.HasKey (NativeStorageManager.HourlyLastCollectionTime) && isTimerOff == 0) {
			// The saved round-trip date becomes seconds on the DateTime tick scale, so it can be
			// subtracted from the current time measured the same way.
			lastTime = System.DateTime.Parse(PlayerPrefs.GetString(NativeStorageManager.HourlyLastCollectionTime)).Ticks / (double)System.TimeSpan.TicksPerSecond;
			currentTime = System.DateTime.Now.Ticks / (double)System.TimeSpan.TicksPerSecond;
			elapsedTime = lastTime - currentTime;
			if (elapsedTime < 0)
				elapsedTime *= -1;
			// The absolute gap drives both values. For example, if the last collection was 1000 s
			// ago, timer becomes 2600 and the bar starts at 1000/3600, about 0.28.
			timer = 3600 - elapsedTime;
			coinBar.fillAmount = (float)elapsedTime / (float)unitTime;
			collectCoinBtn.SetActive (false);
			timeShowImage.SetActive (true);
			countDownTimer = true;
			StartCoroutine (CalculateTime ());
		}
		current_time = System.DateTime.Now.ToString("T");
		currentTime = ConvertTimeIntoSeconds(current_time);
	}

	IEnumerator CalculateTime(){
		while(countDownTimer){
			// Each pass removes one second. The display takes timer mod 3600, so a timer of 2600
			// shows 43 minutes and 20 seconds as "43:20".
			timer--;

			float m = ((int)timer) % 3600;
			int minutes = Mathf.FloorToInt( m/ 60);
			
			float s = ((int)m % 60);
			int seconds = Mathf.FloorToInt( s);
			
			string niceTime = string.Format("{0:00}:{1:00}",minutes,seconds);
			timeText.text = niceTime.ToString();
			
			// Each one-second tick adds 1/3600, so a full hour of ticks fills the bar from 0 to 1.
			coinBar.fillAmount += 1f / (float)unitTime;

			// A full bar shows the effect, swaps the panels and ends the loop after this wait. It
			// also saves the off flag as 1, so the next Start does not resume a countdown.
			if(coinBar.fillAmount == 1){
				cloneEffect = Instantiate(collectCoinEffect, effectPos.position, effectPos.rotation) as GameObject;
				timeShowImage.SetActive(false);
				collectCoinBtn.SetActive(true);
				countDownTimer = false;
				minutes = 0;
				isTimerOff = 1;
				PlayerPrefs.SetInt(NativeStorageManager.HourlyTimerOff, 1);
				timer = 0;
			}
			yield return new WaitForSeconds(1);
		}
		// If the loop exits with a full bar and no effect object exists, one is spawned here.
		if(coinBar.fillAmount == 1 && cloneEffect == null){
			Debug.Log("Coinbar.fillAmount == " + coinBar.fillAmount);
			cloneEffect = Instantiate(collectCoinEffect, effectPos.position, effectPos.rotation) as GameObject;
		}
	}

	public void CollectCoinBtn(){
		if (UserInfo.hasSound == 1) {
			GetComponent<AudioSource>().Play();
		}
		// Removes the waiting effect before the bar and panels are reset.
		Destroy (cloneEffect);
		StartCoroutine (AnimationControl ());		//function to shot 4 coins
		coinBar.fillAmount = 0;
		collectCoinBtn.SetActive(false);
		timeShowImage.SetActive(true);
		countDownTimer = true;
		PlayerPrefs.SetInt(NativeStorageManager.HourlyTimerOff, 0);
		isTimerOff = 0;
		timer = unitTime;
		
		// The "o" round-trip format is what Start parses back with DateTime.Parse.
		string savedDate = System.DateTime.Now.ToString("o");
		current_time = savedDate;
		PlayerPrefs.SetString(NativeStorageManager.HourlyLastCollectionTime, savedDate);
		// Notification 1 fires after 60*60 = 3600 seconds, the same length as the countdown in
		// timer.
		LocalNotification.SendNotification(1, 60*60, "Hourly Bonus", "Your 50 Free Silver Coins Are Ready!", new Color32(0xff,0x44, 0x44, 255),true, true, true, "notify_icon_small", LocalNotification.NotificationExecuteMode.Inexact);
		UserInfo.SilverCoin += 50;
		PlayerPrefs.SetInt (NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
		silverCoinText.text = UserInfo.SilverCoin.ToString ();
		NativeStorageManager.nativeInstance.SyncSilverCoin ();
		// A fresh countdown starts from 3600, because countDownTimer and timer were reset above.
		StartCoroutine (CalculateTime ());
	}

	/// <summary>
	/// Turns a clock string such as "h:mm:ss PM" into seconds since midnight. It splits on the
	/// space, maps 12-hour values to 24-hour, then weights hours, minutes and seconds by 3600, 60
	/// and 1. For example, "2:05:10 PM" gives 14*3600 + 5*60 + 10 = 50710, and "12:00:00 AM" gives
	/// 0.
	/// </summary>
	double ConvertTimeIntoSeconds(string timeInString){
		string[] tempvar = timeInString.Split(" "[0]);
		double seconds = 0;
		
		string[] metrics = tempvar[0].Split(":"[0]);
		int j = 0;
		
		if(tempvar.Length > 1 && tempvar[1] == "PM"){
			metrics[0] = ((System.Convert.ToInt32(metrics[0]) % 12) + 12).ToString();
		}
		else if(tempvar.Length > 1 && tempvar[1] == "AM"){
			metrics[0] = (System.Convert.ToInt32(metrics[0]) % 12).ToString();
		}
		
		foreach(string metric in metrics){
			seconds += System.Convert.ToDouble(metric) * multiplierSeconds[j++] ;
		}
		return seconds;
	}

	IEnumerator AnimationControl(){
		// Spawns four coin clones 0.3 s apart under animPoint. iTween moves each one toward local
		// (100, 215, 0), and each clone is destroyed after its 0.3 s wait.
		for(int i = 0; i < 4; i++){
			GameObject clone = Instantiate(silverCoinAnim, new Vector3(320, 150, 0), Quaternion.identity) as GameObject;
			clone.transform.SetParent(animPoint, false);
			iTween.MoveTo(clone, iTween.Hash("x", 100, "y", 215, "z", 0, "islocal", true));
			yield return new WaitForSeconds(0.3f);
			Destroy(clone);
		}
	}
}
