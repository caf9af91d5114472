/*
 * Toggles between paused and running when the button is touched or Pressed is called. Pausing
 * freezes time, blocks the touch pad and shows the pause image. Resuming hides the image and
 * clears the shared static press flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseButton : MonoBehaviour, IPointerDownHandler {
    public static bool b_CanPress_ = true;

    public Anouncement p_Anouncement_;
    public GameObject p_PauseImage_;
    public Sprite p_Playing_;
    public Sprite p_Stoped_;
    Image p_Image_;
	bool b_Pressed_;

    void Awake()
    {
        p_Image_ = GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Pressed();
    }

	public void Pressed() {

		if(b_CanPress_)
		{
			b_Pressed_ = !b_Pressed_;
        
			if(b_Pressed_)
			{
				Time.timeScale = 0f;
                TouchPad.b_CanTouch_ = false;
                p_Anouncement_.SetPause();
                p_PauseImage_.SetActive(true);
                p_Image_.sprite = p_Stoped_;
            }
            else
            {
				// Clearing the static flag makes every later Pressed call a no-op until some code
				// sets b_CanPress_ back to true.
				b_CanPress_ = false;
                p_PauseImage_.SetActive(false);
                p_Image_.sprite = p_Playing_;
                p_Anouncement_.SetContinue();
            }
        }
    }

    public void EndGameOnPause()
    {
        // A paused game left timeScale at 0, so it is reset to 1 before score records are saved
        // and the lobby scene loads.
        Time.timeScale = 1f;
        UIManager_Play.shared.SaveData();
        Resources.UnloadUnusedAssets();

        GameMaster.shared.GameData.LocalSave();
        Application.LoadLevelAsync("Lobby");
    }
}
