/*
 * Shows one item in a play-screen slot: its sprite, its remaining count and a radial cooldown
 * overlay. A press asks UIManager_Play.shared.UseItem to use the item, but only when no cooldown
 * is running. The manager then calls OnItemUsed with the new count, which restarts the cooldown.
 * Update drains the cooldown and calls EndRunTime once when the item's run time has passed.
 * SetItem must run first with a positive count, because presses are ignored while fCoolTimeMax_ is
 * still 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemSlot_MainPlay : MonoBehaviour, IPointerDownHandler 
{
    Animator pLifeItemAnim_;

    eItemSlot eKind_;
    int iIndex_;

    public Image pItem_;
    public Text pCount_;
    public Image pCoolTime_;
    float fCoolTimeMax_;
    float fCoolTime_;

    float fRunEndTime_;
    bool bRunEnd_;

    bool bNoCount_;

    public void SetItem(eItemSlot _eKind, int _iIndex, Sprite _pItemSprite, int _iCount, float _fMaxCoolTime, float _fRunTime)
    {
        if (_iCount > 0)
        {
            eKind_ = _eKind;
            iIndex_ = _iIndex;
            pItem_.sprite = _pItemSprite;
            pCount_.text = _iCount.ToString();
            fCoolTimeMax_ = _fMaxCoolTime;
            // This is the remaining cooldown at which the run ends. For example, a max cooldown of
            // 10 and a run time of 3 give 7, so EndRunTime fires 3 seconds after use.
            fRunEndTime_ = fCoolTimeMax_ - _fRunTime;

            pItem_.gameObject.SetActive(true);

            if ( eKind_== eItemSlot.Life )
            {
                // The Life animator is added disabled, so the animation only plays once
                // EnableLifeAnim is called.
                pLifeItemAnim_ = pItem_.gameObject.AddComponent<Animator>();
                pLifeItemAnim_.enabled = false;
                pLifeItemAnim_.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("AnimController/LifeItemAnim");
            }
        }
    }

    public void EnableLifeAnim()
    {
        if (eKind_ == eItemSlot.Life && pLifeItemAnim_ != null)
        {
            pLifeItemAnim_.enabled = true;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A max cooldown of 0 means SetItem never accepted an item here (count 0) or the item has
        // no cooldown, so the press is dropped.
        if (fCoolTime_ <= 0 && fCoolTimeMax_ != 0)
            UIManager_Play.shared.UseItem(eKind_, iIndex_);
    }


    public void OnItemUsed(int _iCount)
    {
        if (_iCount == 0)
        {
            pItem_.gameObject.SetActive(false);
            // From now on the overlay fill is left as it is while the final cooldown still counts
            // down.
            bNoCount_ = true;
        }
        else
        {
            pCount_.text = _iCount.ToString();
        }
        fCoolTime_ = fCoolTimeMax_;
        // This re-arms the one-time run-end notification for the new use.
        bRunEnd_ = false;
    }

	// Update is called once per frame
	void Update () 
    {
        if (fCoolTime_ > 0)
        {
            fCoolTime_ -= Time.deltaTime;
            if (!bNoCount_)
            {
                pCoolTime_.fillAmount = fCoolTime_ / fCoolTimeMax_;
            }

            // bRunEnd_ keeps this to a single call per use, even though fCoolTime_ stays below
            // fRunEndTime_ for many frames.
            if (!bRunEnd_ && fCoolTime_ <= fRunEndTime_)
            {
                bRunEnd_ = true;
                UIManager_Play.shared.EndRunTime(eKind_);
            }

            if (fCoolTime_ <= 0)
            {
                // Once the last item is gone and the cooldown is over, the slot stops its own
                // Update.
                if(!pItem_.gameObject.activeSelf)
                    enabled = false;
                return;
            }
        }
	}
}
