/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class PushNotificationScript : MonoBehaviour 
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}


}
