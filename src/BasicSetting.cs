/*
 * Sets the screen to rotate automatically between landscape orientations only; Init does this once
 * by creating a single static instance, and later calls do nothing.
 */
using UnityEngine;

public class BasicSetting
{
    static BasicSetting p_Instance;

    public static void Init()
    {
        if (p_Instance == null)
        {
            p_Instance = new BasicSetting();
            p_Instance.DoInit();
        }
    }

    private void DoInit()
    {
        InitOrientation();
    }

    private void InitOrientation()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
}
