/*
 * Keeps the main sound, turn-alert sound and vibration settings in step across the UI, the shared
 * UserInfo values and PlayerPrefs. Start reads UserInfo to choose which of the two sound buttons
 * is shown and how the toggles are set, so UserInfo must already hold the stored values when it
 * runs; NativeStorageManager.Start is where they are loaded. MuteAudio and UnmuteAudio change the
 * main sound and turn sound together. The two bool properties push their value into the matching
 * Toggle and then save it through ToggleVibration or ToggleTurnAlert.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour 
{
	public GameObject onButton;
	public GameObject offButton;
	public Toggle vibration;
	public Toggle turnAlert;

	bool _vibrationFlag = true;
	bool _turnSoundFlag = true;

	public bool vibrationFlag
	{
		get 
		{
			return _vibrationFlag;
		}
		set 
		{
			_vibrationFlag = value;
			ToggleVibration ();
		}
	}

	public bool turnSoundFlag
	{
		get
		{
			return _turnSoundFlag;
		}
		set
		{
			_turnSoundFlag = value;
			ToggleTurnAlert ();
		}
	}

	void Start()
	{
		// When sound is muted (hasSound is 0), the on button is the visible one; any other value
		// counts as sound on.
		if (UserInfo.hasSound == 0) {
			Debug.Log ("Sound Muted");
			onButton.SetActive (true);
			offButton.SetActive (false);

			// The turn-alert toggle is optional, and both branches set it the same way, from
			// soundOnTurn, where only 1 means on.
			if (turnAlert != null) {
				if (UserInfo.soundOnTurn == 1) {
					turnAlert.isOn = true;
				} else {
					turnAlert.isOn = false;
				}

			}//if

		} else {
			Debug.Log ("Sound is On");

			onButton.SetActive (false);
			offButton.SetActive (true);

			if (turnAlert != null) {
				if (UserInfo.soundOnTurn == 1) {
					turnAlert.isOn = true;
				} else {
					turnAlert.isOn = false;
				}
			}//if
		}

		if (vibration != null) {
			// As with the turn alert, only a stored 1 turns vibration on; any other value leaves
			// it off.
			if (UserInfo.vibrateOnTurn == 1) {
				vibration.isOn = true;
			} else {
				vibration.isOn = false;
			}
		}//if

	}


	public void MuteAudio()
	{
		onButton.SetActive (true);
		offButton.SetActive (false);
		// Muting also clears the turn alert, and both values go to PlayerPrefs so they are read
		// back on the next launch.
		if (turnAlert != null)
			turnAlert.isOn = false;
		
		UserInfo.hasSound = 0;
		UserInfo.soundOnTurn = 0;
		PlayerPrefs.SetInt (NativeStorageManager.MainGameSound, UserInfo.hasSound);
		PlayerPrefs.SetInt (NativeStorageManager.TurnAlertSound, UserInfo.soundOnTurn);
	}


	public void UnmuteAudio()
	{
		onButton.SetActive (false);
		offButton.SetActive (true);

		if (turnAlert != null)
			turnAlert.isOn = true;

		UserInfo.hasSound = 1;
		UserInfo.soundOnTurn = 1;
		PlayerPrefs.SetInt (NativeStorageManager.MainGameSound, UserInfo.hasSound);
		PlayerPrefs.SetInt (NativeStorageManager.TurnAlertSound, UserInfo.soundOnTurn);
	}
		

	public void ToggleVibration()
	{
		// Setting isOn on a Unity Toggle can fire its onValueChanged listeners. The saved value is
		// then read back from the toggle, so with no toggle assigned, the old vibrateOnTurn is
		// saved unchanged.
		if (vibration != null)
			vibration.isOn = _vibrationFlag;

		if (vibration != null) 
		{
			// Convert.ToInt32 of a bool gives 1 for true and 0 for false, which matches the 1/0
			// values stored elsewhere.
			UserInfo.vibrateOnTurn = System.Convert.ToInt32 (vibration.isOn);
		}
		Debug.Log ("Vibration Settings = " + UserInfo.vibrateOnTurn);
		PlayerPrefs.SetInt (NativeStorageManager.TurnAlertVibration, UserInfo.vibrateOnTurn);
	}


	public void ToggleTurnAlert()
	{
		// Uses the same pattern as ToggleVibration: the flag goes into the toggle, is read back
		// into soundOnTurn and is then saved.
		if (turnAlert != null) 
			turnAlert.isOn = _turnSoundFlag;
		
		if (turnAlert != null) 
		{
			UserInfo.soundOnTurn = System.Convert.ToInt32 (turnAlert.isOn);
		}
		Debug.Log ("Turn Alert Settings = " + UserInfo.soundOnTurn);
		PlayerPrefs.SetInt (NativeStorageManager.TurnAlertSound, UserInfo.soundOnTurn);
	}

	void Update()
	{
		
	}



}
