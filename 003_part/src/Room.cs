/*
 * Holds a room board's button, labels and image for the scroll list to fill.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Room : MonoBehaviour {

	public Button room;
	public Text prizeLabel;
	public Text entryFeeLabel;
	public Text timeLabel;
	public Text playerLabel;
	public Image roomImage;

}
