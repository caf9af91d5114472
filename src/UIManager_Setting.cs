/*
 * Settings screen controller: it publishes itself as the static shared instance, localizes the
 * four tab toggles, and shows or hides each page as its toggle changes. back returns to the Title
 * scene. Setting_Language calls applyLanguage through shared after a language change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UIManager_Setting : MonoBehaviour
{
  public static UIManager_Setting shared = null;

  #region Fields
  [SerializeField]private Toggle pSound_;
  [SerializeField]private Toggle pLanguage_;
  [SerializeField]private Toggle pCredit_;
  [SerializeField]private Toggle pSupport_;
  
  [SerializeField]private GameObject pSoundPage_;
  [SerializeField]private GameObject pLanguagePage_;
  [SerializeField]private GameObject pCreditPage_;
  [SerializeField]private GameObject pSupportPage_;
  
  [SerializeField]private EventSystem pEventSystem_;
  private GameData pGD_ = null;
  #endregion
    
  [SerializeField]private ToggleGroup pTG_;

  #region Unity Life-cycle
  private void Awake()
  {
    // Each Awake overwrites shared, so it refers to the most recently woken instance.
    shared = this;

    pGD_ = GameMaster.shared.GameData;
    pSound_.isOn = true;
  }
  
  void Start()
  {
  }
  
  void Update()
  {
  }
  
  void OnEnable()
  {
    // Awake runs before OnEnable, so pGD_ is already set on the first enable; this check only
    // skips relabeling if GameData came back null.
    if ( pGD_ != null )
    {
      applyLanguage();
    }
  }
  #endregion

  #region Custom
  public void applyLanguage()
  {
    Ex.ChangeText(pSound_,  pGD_.GetLanguageContent("Button_SOUND"));
    Ex.ChangeText(pLanguage_,  	pGD_.GetLanguageContent("Button_LANGUAGE"));
    Ex.ChangeText(pCredit_,  	pGD_.GetLanguageContent("Button_CREDIT"));
    Ex.ChangeText(pSupport_,  	pGD_.GetLanguageContent("Button_SUPPORT"));
  }
	
  public void back()
  {
    Application.LoadLevelAsync("Title");
  }
	
  
  /// <summary>
  /// The page's visibility follows bOn directly: it is shown when bOn is true and hidden when it is
  /// false.
  /// </summary>
  public void loadSoundPage(bool bOn)
  {
		pSoundPage_.SetActive(bOn);
  }
  
  public void loadLanguagePage(bool bOn)
  {
    pLanguagePage_.SetActive(bOn);
  }
	
  public void loadCreditPage(bool bOn)
  {
    pCreditPage_.SetActive(bOn);
  }
	
  public void loadSupportPage(bool bOn)
  {
    pSupportPage_.SetActive(bOn);
  }
  #endregion
  
  public void OnButtonClick()
  {
    SFXManager.shared.play(SFXKey.eClick);
  }
}
