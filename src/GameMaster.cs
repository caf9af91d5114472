/*
 * Keeps one persistent GameMaster: the first instance becomes shared and creates XmlManager before
 * GameData, which reads it through shared while it is built; any later instance destroys its own
 * object.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour
{
	public static GameMaster shared;
	
	private XmlManager gXmlManager_;
	
	private UserData gUserData_;
	
	private GameData gGameData_;
	
	public XmlManager XmlManager { get { return gXmlManager_; } }
	
	public UserData UserData { get { return gUserData_; } }
	
	public GameData GameData { get { return gGameData_; } }
	
	void Awake()
	{
		if(shared == null)
		{
			shared = this;
			DontDestroyOnLoad(gameObject);
			useGUILayout = false;

			BasicSetting.Init();
			gXmlManager_ = new XmlManager();
			gGameData_ = new GameData();
			gUserData_ = new UserData();
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}		
	}
}
