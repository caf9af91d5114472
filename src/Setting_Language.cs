/*
 * Language page of the settings screen. Start reads the saved language from GameData and turns on
 * its toggle; any language outside the seven listed leaves every toggle as it was. Each set
 * handler changes GameData's language. applyLanguage then relabels the page title and asks
 * UIManager_Setting.shared to relabel its tabs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Setting_Language : MonoBehaviour {
	[SerializeField]private Text	  pTitle_;
	[SerializeField]private Toggle	  pEngligh_;
	[SerializeField]private Toggle	  pKorean_;
	[SerializeField]private Toggle	  pJapanese_;
	[SerializeField]private Toggle	  pFrench_;
	[SerializeField]private Toggle	  pGerman_;
	[SerializeField]private Toggle	  pRussian_;
	[SerializeField]private Toggle	  pSpanish_;
	[SerializeField]private EventSystem pEventSystem_;


	void Start () {

		SystemLanguage eLanguage = GameMaster.shared.GameData.getLanguage();

		if (eLanguage == SystemLanguage.English) {
			select(pEngligh_);
		}
		else if (eLanguage == SystemLanguage.Korean) {
			select(pKorean_);
		}
		else if (eLanguage == SystemLanguage.Japanese) {
			select(pJapanese_);
		}
		else if (eLanguage == SystemLanguage.French) {
			select(pFrench_);
		}
		else if (eLanguage == SystemLanguage.German) {
			select(pGerman_);
		}
		else if (eLanguage == SystemLanguage.Russian) {
			select(pRussian_);
		}
		else if (eLanguage == SystemLanguage.Spanish) {
			select(pSpanish_);
		}
	}
	
	void OnEnable()
	{
	}

	private void select(Toggle pToggle)
	{
		pToggle.isOn  = true;
	}
	
	void Update () {
	}

	/// <summary>
	/// bOn is not read, so the language changes whenever the handler runs, whether its toggle went
	/// on or off; the other six handlers behave the same way.
	/// </summary>
	public void setEnglish(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.English);
		applyLanguage();
	}
	public void setKorean(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.Korean);
		applyLanguage();
	}
	public void setJapanese(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.Japanese);
		applyLanguage();
	}
	public void setFrench(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.French);
		applyLanguage();
	}
	public void setGerman(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.German);
		applyLanguage();
	}
	public void setRussian(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.Russian);
		applyLanguage();
	}
	public void setSpanish(bool bOn)
	{
		GameMaster.shared.GameData.ChangeLanguage(SystemLanguage.Spanish);
		applyLanguage();
	}
	
	
	
	private void applyLanguage()
	{
		
		Ex.ChangeText(pTitle_, GameMaster.shared.GameData.GetLanguageContent("Select_Language"));

		// Needs UIManager_Setting.shared, which that class assigns in its Awake, so a
		// UIManager_Setting must have woken before any language is chosen.
		UIManager_Setting.shared.applyLanguage();
	}
}
