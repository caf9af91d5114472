/*
 * Saves data through the play UI manager and the user data when the view starts; its buttons
 * reload MainPlay or go to Lobby.
 */
using UnityEngine;

public class GameOverView : MonoBehaviour
{
	void Awake()
	{

	}
	
	void Start()
	{
		UIManager_Play.shared.SaveData();
		GameMaster.shared.UserData.ImsiSave();
	}
	
	public void Restart()
	{
		Application.LoadLevelAsync( "MainPlay" );
	}
	
	public void Exit()
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync( "Lobby" );
	}

    public void OnButtonClick()
    {
        SFXManager.shared.play(SFXKey.eClick);
    }
}
