/*
 * Drives the in-play HUD for one stage through a static shared instance that other components
 * call. MakeUI must run first because it fetches GameData and UserData, which every later method
 * reads. It arranges the layout, fills the four item slots from the user's slot info and loads the
 * daily best for the stage. During play, the Update methods accumulate score and distance. UseItem
 * and EndRunTime turn slot presses and timeouts into MainPlayManager effects, and CanUseLifeItem
 * marks the player as dead so that only a Life item applies. SaveData then compares the run with
 * the daily and all-time records for the stage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIManager_Play : MonoBehaviour
{
    public static UIManager_Play shared;

    /// <summary>
    /// Counts slots holding a Life item; it is set in MakeUI and read by CanUseLifeItem.
    /// </summary>
    int iLifeItemCount_ = 0;
    bool bCanUseLifeItem_ = false;
    /// <summary>
    /// True between a death reported by CanUseLifeItem and the use of a Life item; UseItem gates
    /// item kinds by it.
    /// </summary>
    bool bDieState_ = false;
    int iCurrScore_ = 0;
    int iBestScore_ = 0;
    float fCurrDistance_ = 0f;
    string sDistFormat_ = "{0}m";
    /// <summary>
    /// Starts true so that a stage with no daily record treats any run as the new record; MakeUI
    /// clears it when a record exists, and UpdateScore sets it again once the record is passed.
    /// </summary>
    bool bHighScore_ = true;

    GameData pGameData_;
    UserData pUserData_;

    [SerializeField] Text pCurrLevel_;
    [SerializeField] Slider pProgress_;
    [SerializeField] Text pBestScore_;
    [SerializeField] Text pBestDistance_;
    [SerializeField] Text pCurrSocre_;
    [SerializeField] Text pCurrDistance_;
    [SerializeField] ItemSlot_MainPlay[] pItemSlot_ = new ItemSlot_MainPlay[4];
    [SerializeField] Anouncement pAnounce_;
    [SerializeField] Anouncement2 pAnounce2_;
    [SerializeField] PauseButton pPauseBtn_;
    [SerializeField] Text pExit_;
    [SerializeField] Text pResume_;
    [SerializeField] Transform pBottom_;
    [SerializeField] Transform pRight_;
    [SerializeField] Transform pCanvasRoot_;
    [SerializeField] GameObject pGameOverView_;
    [SerializeField] GameObject pEndingView_;

    void Awake()
    {
        // Set in Awake so that later callers, including Combo, can reach this instance through
        // shared.
        shared = this;
        this.useGUILayout = false;
    }

    public void InitProgressBar(int _iMaxValue)
    {
        // Looks the slider up by child name under the canvas root; if no child has that name, Find
        // returns null and reading gameObject throws.
        GameObject pProgressBar = pCanvasRoot_.Find("Slider - progress").gameObject;
        pProgressBar.GetComponent<Slider>().maxValue = _iMaxValue;
    }

    public void MakeUI()
    {
        pGameData_ = GameMaster.shared.GameData;
        pUserData_ = GameMaster.shared.UserData;

        Vector2 tempPos = new Vector2();
        // When right-hand mode is off, the level text swaps positions with the pause button and
        // the exit label with the resume label, mirroring the layout.
        if (!pGameData_.bRightHandMode_)
        {
            tempPos = pCurrLevel_.transform.localPosition;
            pCurrLevel_.transform.localPosition = pPauseBtn_.transform.localPosition;
            pPauseBtn_.transform.localPosition = tempPos;

            tempPos = pExit_.transform.localPosition;
            pExit_.transform.localPosition = pResume_.transform.localPosition;
            pResume_.transform.localPosition = tempPos;
        }

        //set the ItemSlot
        for(int i = 0; i < 4; i++)
        {
            // The slot info holds an eItemSlot value per slot; Lock hides the slot. Any other kind
            // loads its icon and passes the count, cool time and run time from the item table for
            // that kind.
            eItemSlot eKind = (eItemSlot)pUserData_.iSlotInfo_[i];
            switch (eKind)
            {
                case eItemSlot.Lock:
                    pItemSlot_[i].gameObject.SetActive(false);
                    break;
                case eItemSlot.Life:
                    {
                        // Only Life slots are counted, so CanUseLifeItem knows whether revival is
                        // possible at all.
                        iLifeItemCount_++;
                        Sprite pSprite = Resources.Load<Sprite>("Sprite/Item/icon_item_life");
                        pItemSlot_[i].SetItem(eKind, i, pSprite, pUserData_.iItemCount_[i], 
                                                pGameData_.pItemDic_[eKind].iCoolTime_,
                                                pGameData_.pItemDic_[eKind].iRunTime_);
                    }
                    break;
                case eItemSlot.SpeedBooster:
                    {
                        Sprite pSprite = Resources.Load<Sprite>("Sprite/Item/icon_item_speed_booster");
                        pItemSlot_[i].SetItem(eKind, i, pSprite, pUserData_.iItemCount_[i], 
                                                pGameData_.pItemDic_[eKind].iCoolTime_,
                                                pGameData_.pItemDic_[eKind].iRunTime_);
                    }
                    break;
                case eItemSlot.SlowSpeed:
                    {
                        Sprite pSprite = Resources.Load<Sprite>("Sprite/Item/icon_item_slow_speed");
                        pItemSlot_[i].SetItem(eKind, i, pSprite, pUserData_.iItemCount_[i],
                                                pGameData_.pItemDic_[eKind].iCoolTime_,
                                                pGameData_.pItemDic_[eKind].iRunTime_);
                    }
                    break;
                case eItemSlot.LightWeight:
                    {
                        Sprite pSprite = Resources.Load<Sprite>("Sprite/Item/icon_item_light_weight");
                        pItemSlot_[i].SetItem(eKind, i, pSprite, pUserData_.iItemCount_[i],
                                                pGameData_.pItemDic_[eKind].iCoolTime_,
                                                pGameData_.pItemDic_[eKind].iRunTime_);
                    }
                    break;
                case eItemSlot.HeavyWeight:
                    {
                        Sprite pSprite = Resources.Load<Sprite>("Sprite/Item/icon_item_heavy_weight");
                        pItemSlot_[i].SetItem(eKind, i, pSprite, pUserData_.iItemCount_[i], 
                                                pGameData_.pItemDic_[eKind].iCoolTime_,
                                                pGameData_.pItemDic_[eKind].iRunTime_);
                    }
                    break; 
            }
        }

        switch((eItemSlotPos)pGameData_.iItemSlotPos_)
        {
            case eItemSlotPos.Bottom:
                {
                Vector2 pos = pBottom_.localPosition;
                // Slots are laid out 60 units apart from the anchor: a Bottom anchor at x 100
                // gives x 100, 160, 220 and 280. Right steps downward in y the same way.
                pItemSlot_[0].transform.localPosition = pos;
                for (int i = 1; i < 4; i++)
                {
                    pos.x += 60f;
                    pItemSlot_[i].transform.localPosition = pos;
                }
                }
                break;
            case eItemSlotPos.Right:
                {
                    Vector2 pos = pRight_.localPosition;
                    pItemSlot_[0].transform.localPosition = pos;
                    for (int i = 1; i < 4; i++)
                    {
                        pos.y -= 60f;
                        pItemSlot_[i].transform.localPosition = pos;
                    }
                }
                break;
        }
        
        //if it is stage_0. it's tutorial so deny score system.
        if(pGameData_.iStage_ == 0)
        {
            pBestScore_.gameObject.SetActive(false);
            pBestDistance_.gameObject.SetActive(false);
            pCurrSocre_.gameObject.SetActive(false);
            pCurrDistance_.gameObject.SetActive(false);
            for (int i = 0; i < pItemSlot_.Length; i++ )
            {
                pItemSlot_[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Stage numbers start at 1 for the record arrays, so stage 3 reads index 2. A zero
            // score counts as having no daily record.
            iBestScore_ = pUserData_.iDailyBestScore_[pGameData_.iStage_ - 1];
            if (iBestScore_ != 0)
                bHighScore_ = false;

            pBestScore_.text = iBestScore_.ToString();
            pBestDistance_.text = string.Format(sDistFormat_, pUserData_.iDailyBestDistance_[pGameData_.iStage_ - 1]);
        }
        pExit_.text = pGameData_.GetLanguageContent("EXIT");
        pResume_.text = pGameData_.GetLanguageContent("RESUME");
    }

    public void CanUseLifeItem()
    {
        // Marks the player dead even with no Life items, which stops non-Life items from being
        // spent from now on.
        bDieState_ = true;
        if (iLifeItemCount_ > 0)
        {
            bCanUseLifeItem_ = true;
            for (int i = 0; i < 4; i++)
                pItemSlot_[i].EnableLifeAnim();
        }
    }

    public void UseItem(eItemSlot _eKind, int _iIndex)
    {
        if (pUserData_.iItemCount_[_iIndex] > 0)
        {
            // Non-Life items are spent and take effect only while alive, and a Life item only
            // while dead.
            if (_eKind != eItemSlot.Life && bDieState_)
                return;
            // Alive with a non-Life item, or dead with a Life item, spends one unit. A Life item
            // pressed while alive spends nothing and triggers nothing, because bCanUseLifeItem_ is
            // still false.
            if (_eKind != eItemSlot.Life && !bDieState_)
            {
                pUserData_.iItemCount_[_iIndex] -= 1;
                pItemSlot_[_iIndex].OnItemUsed(pUserData_.iItemCount_[_iIndex]);
            }
            if (_eKind == eItemSlot.Life && bDieState_)
            {
                bDieState_ = false;
                pUserData_.iItemCount_[_iIndex] -= 1;
                pItemSlot_[_iIndex].OnItemUsed(pUserData_.iItemCount_[_iIndex]);
            }

            // An exhausted slot is saved as Lock, so MakeUI hides it on the next play.
            if (pUserData_.iItemCount_[_iIndex] == 0)
            {
                pUserData_.iSlotInfo_[_iIndex] = (int)eItemSlot.Lock;
            }
            
            switch (_eKind)
            {
                case eItemSlot.Life:
                    if (bCanUseLifeItem_)
                    {
                        bCanUseLifeItem_ = false;
                        MainPlayManager.shared.LifeItem();
                    }
                    break;
                case eItemSlot.SpeedBooster:
                    // The item table's extra value is read as a percentage, so 30 becomes a factor
                    // of 0.3.
                    MainPlayManager.shared.FastSpeed(pGameData_.GetItemEtc(_eKind) / 100f);
                    break;
                case eItemSlot.SlowSpeed:
                    MainPlayManager.shared.SlowSpeed(pGameData_.GetItemEtc(_eKind) / 100f);
                    break;
                case eItemSlot.LightWeight:
                    MainPlayManager.shared.LightWeight();
                    break;
                case eItemSlot.HeavyWeight:
                    MainPlayManager.shared.HeavyWeight();
                    break;

            }
        }
    }    

    public void EndRunTime(eItemSlot _eKind)
    {
        // Undoes the effect of a timed item when its run time ends. Both speed items return to
        // normal speed with their own percentage, and the weight items pass a flag telling which
        // weight change to undo.
        switch (_eKind)
        {
            case eItemSlot.Life:
                break;
            case eItemSlot.SpeedBooster:
            case eItemSlot.SlowSpeed:
                MainPlayManager.shared.NormalSpeed(pGameData_.GetItemEtc(_eKind) / 100f);
                break;
            case eItemSlot.LightWeight:
                MainPlayManager.shared.NormalWeight(true);
                break;
            case eItemSlot.HeavyWeight:
                MainPlayManager.shared.NormalWeight(false);
                break;
        }
    }

    public void UpdateBlueSoul()
    {
        pUserData_.gotBlueSoul(1);
    }

    public void UpdateYellowSoul()
    {
        pUserData_.gotYellowSoul(1);
    }

    public int CurrScore
    {
        get { return iCurrScore_;  }
    }

    public int CurrDist
    {
        // Truncates toward zero, so 12.9 metres reports as 12.
        get { return (int)fCurrDistance_; }
    }

    public void UpdateLevel(int _iGet)
    {
        pCurrLevel_.text = _iGet.ToString();
        SFXManager.shared.play(SFXKey.eSpeedUp);
        // Level 1 is the starting level, so only later levels show the speed-up announcement; the
        // sound plays every time.
        if (_iGet != 1)
            pAnounce2_.SetSpeedUp();
    }

    public void setReadyGo()
    {
        pAnounce_.SetReadyGo();
        SFXManager.shared.play(SFXKey.eGameStart);
        
    }

    public void UpdateScore(int _iGet)
    {
        iCurrScore_ += _iGet;
        pCurrSocre_.text = iCurrScore_.ToString();
        // The best-score announcement fires at most once per run, and only when a daily record
        // existed when the stage started.
        if(bHighScore_ == false && iCurrScore_ > iBestScore_)
        {
            bHighScore_ = true;
            pAnounce_.SetBestScore();
        }
    }

    public void UpdateDistance(float _fGet)
    {
        fCurrDistance_ += _fGet;
        // The text shows the truncated total, so adding 0.4 to 12.7 shows 13m.
        pCurrDistance_.text = string.Format(sDistFormat_, (int)fCurrDistance_);
    }

    public void UpdateProgress(float _fGet)
    {
        pProgress_.value = _fGet;
    }

    /// <summary>
    /// Writes daily and all-time records for the current stage. A higher score always wins. At
    /// equal score, the shorter distance replaces the stored one.
    /// </summary>
    public void SaveData()
    {
        //if there's no score record. doesn't save
        if (pGameData_.iStage_ == 0)
            return;

        // A new daily high score is written as is. The all-time record is then updated if this
        // score is higher, or if it is equal with a shorter distance.
        if (bHighScore_)
        {
            pUserData_.iDailyBestScore_[pGameData_.iStage_ - 1] = iCurrScore_;
            pUserData_.iDailyBestDistance_[pGameData_.iStage_ - 1] = CurrDist;
            pUserData_.sDailyBestScoreDate_[pGameData_.iStage_ - 1] = System.DateTime.Now.ToString("yyyy. MM. dd.");

            if(iCurrScore_ > pUserData_.iTotalBestScore_[pGameData_.iStage_ - 1])
            {
                pUserData_.iTotalBestScore_[pGameData_.iStage_ - 1] = iCurrScore_;
                pUserData_.iTotalBestDistance_[pGameData_.iStage_ - 1] = CurrDist;
                pUserData_.sTotalBestScoreDate_[pGameData_.iStage_ - 1] = System.DateTime.Now.ToString("yyyy. MM. dd.");
            }
            else if(iCurrScore_ == pUserData_.iTotalBestScore_[pGameData_.iStage_ - 1])
            {
                if( CurrDist < pUserData_.iTotalBestDistance_[pGameData_.iStage_ - 1]  )
                {
                    pUserData_.iTotalBestDistance_[pGameData_.iStage_ - 1] = CurrDist;
                    pUserData_.sTotalBestScoreDate_[pGameData_.iStage_ - 1] = System.DateTime.Now.ToString("yyyy. MM. dd.");
                }
            }
        }
        else
        {
            // No new daily high: a run that only ties the daily score replaces it when its
            // distance is shorter, and the same rule is then applied to the all-time record.
            if(iCurrScore_ == iBestScore_ )
            {
                if (CurrDist < pUserData_.iDailyBestDistance_[pGameData_.iStage_ - 1])
                {
                    pUserData_.iDailyBestDistance_[pGameData_.iStage_ - 1] = CurrDist;
                    pUserData_.sDailyBestScoreDate_[pGameData_.iStage_ - 1] = System.DateTime.Now.ToString("yyyy. MM. dd.");

                    if (iCurrScore_ > pUserData_.iTotalBestScore_[pGameData_.iStage_ - 1])
                    {
                        pUserData_.iTotalBestScore_[pGameData_.iStage_ - 1] = iCurrScore_;
                        pUserData_.iTotalBestDistance_[pGameData_.iStage_ - 1] = CurrDist;
                        pUserData_.sTotalBestScoreDate_[pGameData_.iStage_ - 1] = System.DateTime.Now.ToString("yyyy. MM. dd.");
                    }
                    else if (iCurrScore_ == pUserData_.iTotalBestScore_[pGameData_.iStage_ - 1])
                    {
                        if (CurrDist < pUserData_.iTotalBestDistance_[pGameData_.iStage_ - 1])
                        {
                            pUserData_.iTotalBestDistance_[pGameData_.iStage_ - 1] = CurrDist;
                            pUserData_.sTotalBestScoreDate_[pGameData_.iStage_ - 1] = System.DateTime.Now.ToString("yyyy. MM. dd.");
                        }
                    }

                }
            }
        }
        
    }
    
    public void Combo(int iCount)
    {

        // Scans the bonus tiers from the last down and awards the first one whose threshold the
        // combo reaches. With thresholds 5, 10 and 20 and a combo of 12, tier 2 fails and tier 1
        // pays the grade at index 1.
        for(int i = GameMaster.shared.GameData.iBonusScore_.Length - 1; i >= 0; i--)
        {
            if(iCount >= GameMaster.shared.GameData.iBonusScore_[i])
            {
                shared.UpdateScore(MainPlayManager.shared.iBonusScoreGrade_[i]);
                pAnounce_.SetBonus(i);
                break;
            }
        }
      
    }

    public void MakeGameOverView()
    {
        GameObject goGame = Instantiate(pGameOverView_) as GameObject;
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the canvas.
        goGame.transform.SetParent(pCanvasRoot_, false);
    }

    public void MakeEndingView()
    {
        GameObject goEnd = Instantiate(pEndingView_) as GameObject;
        goEnd.transform.SetParent(pCanvasRoot_, false);
    }

    public void BackButtonPressed()
    {
        // The back key acts exactly like touching the pause button, including the shared press
        // flag check.
        pPauseBtn_.Pressed();
    }


    public void OnButtonClick()
    {
        SFXManager.shared.play(SFXKey.eClick);
    }
}
