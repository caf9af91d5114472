/*
 * Handles Escape by scene: Lobby quits the app, MainPlay forwards to the play UI manager, and
 * other scenes ignore it.
 */
using UnityEngine;

class BackButton : MonoBehaviour 
{
	void Update ()
	{
		if ( Input.GetKeyDown ( KeyCode.Escape ) )
		{
			switch ( Application.loadedLevelName )
			{
			case "Lobby":	Application.Quit();		break;
			case "MainPlay":	UIManager_Play.shared.BackButtonPressed();		break;
			}
		}
	}
}
