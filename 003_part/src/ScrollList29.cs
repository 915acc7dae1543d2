/*
 * On start, copies the room board prefab once for each item entry, fills the copy's labels and
 * image from it, and puts it under the content panel; cancel info is hidden only if the list has
 * an entry.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class Items{
	
	public string prizeMoney;
	public string entryFee;
	public string gameTime;
	public string playersOnline;
	public Sprite roomBoard;
	
}

public class ScrollList29 : MonoBehaviour {

	public GameObject gameRoom;
	public Items[] itemList;
	public Transform contentPanel;
	public GameObject cancelInfo;
	void Start(){
		PopulateRoom ();
	}
	
	public void PopulateRoom(){
		
		foreach(Items roomInfo in itemList)
		{
			GameObject newBoard = Instantiate(gameRoom) as GameObject;
			cancelInfo.SetActive(false);
			GenerateUiElement(newBoard,roomInfo);
			// Passing false keeps the board's local layout rather than its world position.
			newBoard.transform.SetParent(contentPanel, false);
		}
	}

	public void GenerateUiElement(GameObject board, Items item){

		Room board1 = board.GetComponent<Room> ();
		board1.prizeLabel.text = item.prizeMoney;
		board1.entryFeeLabel.text = item.entryFee;
		board1.timeLabel.text = item.gameTime;
		board1.playerLabel.text = item.playersOnline;
		board1.roomImage.sprite = item.roomBoard;

	}
}
