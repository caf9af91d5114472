/*
 * Sound page of the settings screen: it shows localized labels, the current BGM theme name and the
 * two volume sliders, and passes slider changes and theme switches to GameData. Each time the page
 * is shown it starts the play BGM that matches the theme, ePlay1 for theme 0 and ePlay2 for any
 * other value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Setting_Sound : MonoBehaviour {

	[SerializeField]private Text	  pTitle_;
	[SerializeField]private Text	  pBGM_;
	[SerializeField]private Text	  pEffect_;
	
	[SerializeField]private Text	  pBGMTitle_;
	[SerializeField]private Slider	  pBGMSlider_;
	[SerializeField]private Slider	  pEFFECTSlider_;
	[SerializeField]private EventSystem pEventSystem_;

	private GameData  pGD_;

	void Start ()
	{
		pGD_ = GameMaster.shared.GameData;
    applyLanguage();
    setValues();

    if (pGD_.iBGMTheme_ == 0)
    {
      BGMManager.shared.playBGM(BGMKey.ePlay1, true);
    }
    else
    {
      BGMManager.shared.playBGM(BGMKey.ePlay2, true);
    }
	}
	
	private void applyLanguage()
	{
		Ex.ChangeText(pTitle_,  pGD_.GetLanguageContent("SOUND"));
		Ex.ChangeText(pBGM_,  pGD_.GetLanguageContent("BGM"));
		Ex.ChangeText(pEffect_,  pGD_.GetLanguageContent("EFFECT"));
	}
	
	void OnEnable()
	{
		// On the first activation OnEnable runs before Start, while pGD_ is still null, so only
		// later re-enables take this path.
		if(pGD_!=null)
		{
			applyLanguage();
      setValues();

      if (pGD_.iBGMTheme_ == 0)
      {
        BGMManager.shared.playBGM(BGMKey.ePlay1, true);
      }
      else
      {
        BGMManager.shared.playBGM(BGMKey.ePlay2, true);
      }
		}
	}

  private void setValues()
  {
    Ex.ChangeText(pBGMTitle_,  (pGD_.iBGMTheme_ == 0) ? pGD_.GetLanguageContent("THEME_OF_DEVI") : pGD_.GetLanguageContent("THEME_OF_ASTAROTH"));
    pBGMSlider_.value = pGD_.fBGMVolume_;
    pEFFECTSlider_.value = pGD_.fEffectVolume_;
  }
	
	void Update ()
	{
	}

  public void BGMVolumeChanged(float fValue)
  {
    pGD_.setBGMVolume(fValue);
  }

  public void SFXVolumeChanged(float fValue)
  {
    pGD_.setEFFECTVolume(fValue);

    // Plays a click as a volume preview only while SFXManager's transform has no children.
    if (SFXManager.shared.transform.childCount == 0)
    {
      SFXManager.shared.play(SFXKey.eClick);
    }
  }

  public void PrevBGM()
  {
    changeBGM();
  }

  public void NextBGM()
  {
    changeBGM();
  }

  private void changeBGM()
  {
    // There are two themes: 0 becomes 1 and any other value becomes 0, which is why PrevBGM and
    // NextBGM do the same thing.
    if (pGD_.iBGMTheme_ == 0)
    {
      pGD_.setBGMTheme(1);
    }
    else
    {
      pGD_.setBGMTheme(0);
    }
		setValues();
  }
}
