/*
 * Holds references to one room entry's button, labels, image and lock overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardRoom : MonoBehaviour {

	public Button room;
	public Text prizeLabel, entryFeeLabel, timeLabel, playerLabel;
	public Image roomImage;
	public GameObject lockPanel; 
}
