/*
 * Turns UI pointer events into a single press signal for the HKPlayer. The first press accepted
 * while b_CanTouch_ is set raises b_TouchDown_ and b_Touching_ and remembers that pointer's id.
 * Only the release of that same pointer clears b_Touching_. UpdateByDeltaTime hands b_TouchDown_
 * to the player and then clears it, so each press is delivered once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    #region variable

    // 접촉한 포인터 ID
    int i_TouchID_;

    // 접촉 플래그. 접촉 후 다음 프레임까지 ON.
    public bool b_TouchDown_;

    // 접촉 중 여부. 접촉 게시 ~ 끊어짐 게시까지 ON.
    public static bool b_Touching_;

    // HK캐릭터.
    [SerializeField]
    private HKPlayer pHKPlayer_;

    /// <summary>
    /// This is a static gate shared by every TouchPad. Presses are ignored until other code sets
    /// it.
    /// </summary>
    public static bool b_CanTouch_ = false;

    #endregion

    #region function

    void Awake()
    {
        i_TouchID_ = 0;
        // b_Touching_ is static, so each TouchPad's Awake resets it for all of them.
        b_TouchDown_ = b_Touching_ = false;
    }

    public void UpdateByDeltaTime(float _fDeltaTime)
    {
        pHKPlayer_.UpdateByState(_fDeltaTime, b_TouchDown_);
        b_TouchDown_ = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // While one pointer is held, presses from other pointers are ignored.
        if (!b_Touching_ && TouchPad.b_CanTouch_)
        {
            b_TouchDown_ = b_Touching_ = true;
            i_TouchID_ = eventData.pointerId;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (i_TouchID_ == eventData.pointerId)
            b_Touching_ = false;
    }
    #endregion
}
