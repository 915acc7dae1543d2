/*
 * Lifts this card one world unit up the y axis per call.
 */
using UnityEngine;

public class MoveTheCard : MonoBehaviour {
	
	public void OnClickOrTouch(){
		GameObject card = gameObject;
		Vector3 newPos = card.transform.position;
		newPos.y = newPos.y + 1f;
		card.transform.position = newPos;
	}
}
