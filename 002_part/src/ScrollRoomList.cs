using UnityEngine;
using System.Collections.Generic;
using System;

/*
*
* Room Item Class.
*
*/

[Serializable]
public class RoomItems
{
	/// <summary>
	/// These strings are shown on the card labels exactly as entered.
	/// </summary>
	public string prizeMoney;
	public string entryFee;
	public string gameTime;
	public string playersOnline;
	public Sprite roomBoard;
}

//Scroll Room List Class.
public class ScrollRoomList : MonoBehaviour 
{
	/*
	* Get Room List Item
	*/
	public List<RoomItems> itemList = new List<RoomItems>();
	
	/*
	* A Room List is generated.
	* So we need a prefab.
	* We Have Created a CardBoard Prefab.
	* Each Card or Room is a gameobject instantiated from the prefab
	*/
	public GameObject gameRoom;
	
	/*
	* Assign a parent to the cardboards.
	*/
	public Transform contentPanel;

	public GameObject cancelInfo;

	void Start () 
	{
		PopulateRoom();
	}
	
	/*
	* A loop that starts creating rooms.
	* Each room is a prefab with text and images.
	*/
	public void PopulateRoom()
	{
		// Creates one card per entry, in list order. An empty list creates nothing and leaves
		// cancelInfo as it was.
		foreach(RoomItems item in itemList)
		{
			GameObject game = (GameObject)Instantiate(gameRoom);
			// Hidden as soon as at least one room card exists.
			cancelInfo.SetActive(false);
			GenerateUiElement(game, item);
			// Passing false keeps the prefab's local layout under the content panel rather than
			// its world position.
			game.transform.SetParent(contentPanel, false);
		}
	}

	/*
	*
	* All The Card Prefab Is Created.
	* Now It Is Time To Attach Text and Picture To It.
	* The Card Prefab Contains Text and Image Properties In It. We Just
	* Access These Properites In Runtime And Attach The Text And Picture
	* To Each Prefab. This Way We Get A Roomlist.
	* Don't Confuse With Name. It Is Not Room List. It Is A Card Board That
	* Is Used As A Room or Board.
	*/
	public void GenerateUiElement(GameObject board, RoomItems item)
	{
		//Get Prefab Object To Access The Text and Image Components.
		CardRoom down = board.GetComponent<CardRoom>();

		//Perform Operations On Text and Images of Prefab.
		down.prizeLabel.text = item.prizeMoney;
		down.entryFeeLabel.text = item.entryFee;
		down.timeLabel.text = item.gameTime;
		down.playerLabel.text = item.playersOnline;
		down.roomImage.sprite = item.roomBoard;
	}
}
