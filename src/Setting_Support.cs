/*
 * Support page of the settings screen: Start caches GameData and localizes the title, the message
 * and the rate button; rate hands a store link to Application.OpenURL.
 */
using UnityEngine;

using UnityEngine.UI;


using UnityEngine.EventSystems;

public class Setting_Support : MonoBehaviour {

	[SerializeField]private Text	  pTitle_;
	[SerializeField]private Text	  pDesc;
	[SerializeField]private Button    pRate_;

	private GameData  pGD_;
	
	void Start () {
		
		pGD_ = GameMaster.shared.GameData;

		applyLanguage();
	}
	
	private void applyLanguage()
	{
		Ex.ChangeText(pTitle_,  pGD_.GetLanguageContent("Button_SUPPORT"));
		Ex.ChangeText(pDesc,  pGD_.GetLanguageContent("raterMessage"));
		Ex.ChangeText(pRate_,  pGD_.GetLanguageContent("rateBTNTitle"));
	}
	
	void Update () {
	
	}

	public void rate()
	{
		Application.OpenURL("market://details?id=com.elranor.hellkidre");
	}
}
