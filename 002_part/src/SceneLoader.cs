/*
 * Loads the scene whose name is passed to LoadScene, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SceneLoader : MonoBehaviour 
{
	void Start()
	{
		
	}

	public void LoadScene(string sceneLoad)
	{
		SceneManager.LoadScene (sceneLoad);
	}
}
