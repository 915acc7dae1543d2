/*
 * Loads the scene named Game when its button handler is called.
 */
using UnityEngine;

public class SceneChange : MonoBehaviour 
{
	public void OnClickStartGame()
	{
		Application.LoadLevel("Game");
	}
}
