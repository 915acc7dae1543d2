using UnityEngine;
using UnityEngine.UI;

public class InputField : MonoBehaviour {
	
	private string callPointStr;
	public UnityEngine.UI.InputField inputField;
	public Text callDisplay;
	public Text currActivePlayer;
	public Text lastPlayerCalled;
	string p = "Player";
	int playerNum = 1;
	
	string callGainedPlayer;
	public GameObject callBoard;
	public GameObject trampBoard;
	public Transform container; 
	string invalid = "Invalid";

	private int playerCallPoint;

	int currentPlayer;
	int nextPlayer = 1;
	int player;
	int lastCalledPlayer;


	public UnityScript.Lang.Array player_arr = new UnityScript.Lang.Array(1, 2, 3, 4);

    public int index = 2;

	public int passCounter;
	



	public void CallFunc (int btnId) {

		

		Debug.Log ("btnId= " + btnId);

		callPointStr = inputField.text;
		callDisplay.text = callPointStr;

		int callPoint;


		// An empty field counts as the minimum bid of 16; text that is no number counts as an invalid call.
		if(string.IsNullOrEmpty(callPointStr))
		{
			callPoint = 16;
		}
	
		else{
		    int.TryParse(callPointStr, out callPoint);
		}


		//For pass button
		if(btnId == 1)
		{
			// Passes are never reset by a valid bid, so any third pass overall brings up the trump
			// board.
			++passCounter;
			callPoint = System.Math.Max(playerCallPoint, 16);

			//checks whether all the players have passed previously
			if(passCounter > 2)
			{
				
				//Destroys the write Call Board
				Destroy(callBoard);

				//Instatiate Tramp
				GameObject TrampBoard = Instantiate(trampBoard,this.gameObject.transform.position,this.gameObject.transform.rotation) as GameObject;	
			}


			if(player == currentPlayer)
			{
				currentPlayer = nextPlayer;
				// Player indices run 0 to 3 and are shown plus one, so index 3 wraps to 0 (Player4
				// to Player1).
				nextPlayer = (currentPlayer + 1) % 4; 
			}

			else{
				nextPlayer = (nextPlayer + 1) % 4;
			}
		}

		// A pass comes here at the current bid, whatever the field holds, so it only hands the turn on.
		if(callPoint >= 16 && callPoint <= 28 && callPoint >= playerCallPoint)
		{
		

			if(player == nextPlayer)
			{
				player = currentPlayer;
				lastCalledPlayer = nextPlayer;
			}

			else{
				player = nextPlayer;
				lastCalledPlayer = currentPlayer;
			}

			currActivePlayer.text = p + (player+1);
			playerCallPoint = callPoint;
			

			callGainedPlayer = p + (lastCalledPlayer + 1);
			lastPlayerCalled.text = callGainedPlayer;
		}

		else{
		
			lastPlayerCalled.text = invalid;
		}	

		
	}



}
