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


		// An empty field counts as the minimum bid of 16; non-numeric text makes int.Parse throw.
		if(string.IsNullOrEmpty(callPointStr))
		{
			callPoint = 16;
		}
	
		else{
		    callPoint = int.Parse(callPointStr);
		}


		//For pass button
		if(btnId == 1)
		{
			// Passes are never reset by a valid bid, so any third pass overall brings up the trump
			// board.
			++passCounter;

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

		// A pass still runs this check, so passing with a valid number in the field also records a
		// bid.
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
