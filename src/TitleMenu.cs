/*
 * Title screen: starts the main BGM on Start, loads the Lobby or Setting scene asynchronously from
 * play and setting, and plays a click sound through OnButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;


public class TitleMenu : MonoBehaviour {
	
  // Use this for initialization
  void Start()
  {
    BGMManager.shared.playBGM(BGMKey.eMain ,     true);
  }
	
  // Update is called once per frame
  void Update()
  {
  }

  public void play()
  {
    Application.LoadLevelAsync("Lobby");
  }
	
  public void setting()
  {
    Application.LoadLevelAsync("Setting");
  }
	
  public void ranking()
  {
  }
	
  public void achievement()
  {
  }
	
  public void OnButtonClick()
  {
    SFXManager.shared.play(SFXKey.eClick);
  }
}
