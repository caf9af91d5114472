using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class Stage : MonoBehaviour
{
    #region define
    /// <summary>
    /// Pool size for souls; every soul a block set holds comes from this queue, so block data
    /// needing more live souls than this makes Dequeue throw.
    /// </summary>
    const int MAX_SOUL_NUM = 160;
    /// <summary>
    /// Per-second x movement of all block sets; negative scrolls left. Divided by -24 it gives the
    /// distance added per second (200 / 24 ≈ 8.33).
    /// </summary>
    const float BLOCKSET_DEFAULT_SPEED = -200.0f;   // 기본 투유닛당 200

    /// <summary>
    /// Number of block sets in the ring; NextIndex, LastIndex and the hook pool size all use this
    /// value.
    /// </summary>
    const int BLOCK_COUNT = 9;

    #endregion

    #region static variable
    public static Stage shared;
    #endregion

    #region variable

    // 게임 데이터
    GameData pGameData_;

    // pool transform
    public Transform pPool_;

    // 후킹오브젝트 원본
    public Transform pHookingObject_;
    public Transform pHookingObject3D_;

    // 현재 플레이하는 스테이지 정보
    List<float> pLevelSpeedRate_ = new List<float>();                   // 레벨당 속도
    List<int> pLevelMaxBlockSetNum_ = new List<int>();      // 레벨당 맥스 블락셋 수
    List<int> pPatternYellowSoulNum_ = new List<int>();                 // 패턴당 맥스 소울 수
    List<int> pPatternMaxBlockSetNum_ = new List<int>();    // 패턴당 맥스 블락셋 수
    List<int> pBlockIDList_ = new List<int>();              // 블락 아이디 리스트

    // 블락
    BlockSet[] pBlockSet_ = new BlockSet[BLOCK_COUNT];

    // 벡터 변수
    Vector2 vBlockSetTransVector_ = Vector2.zero;

    // 후킹 오브젝트
    bool b3D_ = true;
    Queue<Transform> pHookingObjectQueue_ = new Queue<Transform>();

    // 소울
    Queue<SoulScript> pSoulQueue_ = new Queue<SoulScript>();
    SoulScript pSoul_;
    public GameObject pClo;

    // 진행 상태 변수
    int iCurrLevel_;        // 현재 레벨
    int iCurrPattern_;      // 현재 패턴
    int iCurrBlock_;        // 현재 블락
    int iCurrPatternTileNum_;   // 현재 패턴 내 타일 수
    int iCurrLevelTileNum_;     // 현재 레벨 내 타일 수
    int iFrontBlockSetIndex_;       // 가장 앞쪽 블락셋 인덱스
    /// <summary>
    /// Ring index after the front set; with 9 sets, front 8 gives 0.
    /// </summary>
    int NextIndex { get { return ( iFrontBlockSetIndex_ + 1 ) % BLOCK_COUNT; } }        // 다음 블락셋 인덱스
    /// <summary>
    /// Ring index before the front set, which is the rightmost set. Adding BLOCK_COUNT keeps the
    /// operand non-negative: front 0 gives (0 + 9 - 1) % 9 = 8.
    /// </summary>
    int LastIndex { get { return ( iFrontBlockSetIndex_ + BLOCK_COUNT - 1 ) % BLOCK_COUNT; } }      // 지난 블락셋 인덱스

    // 블락 변수
    Block pNextBlock_;      // 직전 블락
    Block pCurrBlock_;      // 현제 블락

    // 역할 선택 시 바뀌는 바닥 프리팹
    bool bNoReverse_ = true;
    public Sprite pLeftFloor_;
    public Sprite pRightFloor_;
    public Sprite pAloneFloor_;
    public Sprite pMiddleFloor_;
    bool bLeftFloor_ = true;

    Prefab[] pLeftFloors_;
    Prefab[] pRightFloors_;
    Prefab[] pAloneFloors_;
    Prefab[] pMiddleFloors_;

    #endregion

    #region function

    // sets
    void Awake()
    {
        shared = this;
    }

    // 초기화
    public void Init()
    {
        // Child objects must be named BlockSet_0 to BlockSet_8, or Find returns null and
        // GetComponent throws.
        string sStr = "BlockSet_{0}";
        for (int i = 0; i < BLOCK_COUNT; ++i)
        {
            // 배열에 추가
            pBlockSet_[i] = transform.Find(string.Format(sStr, i)).GetComponent<BlockSet>();

            // 소울 콜라이더 비활성화
            pBlockSet_[i].setSoulActivate(false);

            // 블락셋에 있는 타일 렌더러 비활성화
            pBlockSet_[i].GetComponent<SpriteRenderer>().enabled = !b3D_;
            // In 3D mode the sprite renderer is disabled and its colour is fully transparent, so
            // the 2D floor sprites never show.
            pBlockSet_[i].GetComponent<SpriteRenderer>().color = (b3D_) ? new Color(1f, 1f, 1f, 0f) : new Color(1f,1f,1f,1f);
        }

        // 풀 초기화
        pPool_ = transform.Find("Pool");

        // Left and right floors get 5 slots and middle and alone get 10. getFreeBlock returns null
        // once every slot of a kind is in use.
        pLeftFloors_ = new Prefab[5];
        pRightFloors_ = new Prefab[5];
        pMiddleFloors_ = new Prefab[10];
        pAloneFloors_ = new Prefab[10];

        loadFloor(pLeftFloors_, "Block_Left");
        loadFloor(pRightFloors_, "Block_Right");
        loadFloor(pAloneFloors_, "Block_Alone");

        // The first 9 middle floors reuse the Block_Middle child already under each block set.
        // Only the tenth slot is a fresh instance.
        for(int i = 0; i < BLOCK_COUNT; ++i)
        {
            pMiddleFloors_[i] = new Prefab();
            pMiddleFloors_[i].init(pBlockSet_[i].transform.FindChild("Block_Middle").gameObject);
        }

        GameObject obj = Resources.Load<GameObject>("Prefab/Map/Block_Middle");
        pMiddleFloors_[pMiddleFloors_.Length - 1] = new Prefab(obj);
    }


    /// <summary>
    /// Fills every slot with its own instance of the same resource prefab. Each Prefab constructor
    /// parks its instance in the pool.
    /// </summary>
    void loadFloor(Prefab[] pFloors, string sName)
    {
        GameObject obj = Resources.Load<GameObject>("Prefab/Map/" + sName);

        for(int i = 0; i < pFloors.Length; ++i)
        {
            pFloors[i] = new Prefab(obj);
        }
    }
    // 스테이지 구축
    public void MakeStage()
    {
        // 게임 데이터 초기화
        pGameData_ = GameMaster.shared.GameData;

        // 후킹 오브젝트 생성
        for (int i = 0; i < BLOCK_COUNT; ++i)
        {
            // 후킹오브젝트 생성, 풀에 추가
            Transform pHookingObject = Instantiate((b3D_) ? pHookingObject3D_ : pHookingObject_) as Transform;
            pHookingObject.parent = pPool_;
            pHookingObject.gameObject.SetActive(false);
            pHookingObjectQueue_.Enqueue(pHookingObject);
        }

        // 소울 생성, 풀에 소울 추가
        string sSoulName = string.Format("{0}{1}", "Prefab/Soul/Soul_0", pGameData_.iSoul_);
        // The soul prefab path is built from the selected soul number, for example iSoul_ = 3
        // gives Prefab/Soul/Soul_03.
        pSoul_ = Resources.Load<SoulScript>(sSoulName);
        for (int i = 0; i < MAX_SOUL_NUM; ++i)
        {
            SoulScript pSoul = Instantiate(pSoul_) as SoulScript;
            pSoul.transform.parent = pPool_;
            pSoul.gameObject.SetActive(false);
            pSoulQueue_.Enqueue(pSoul);
        }

        // Stage id 2 gets 70 extra pooled souls, 230 in all.
        if(pGameData_.iStage_ == 2)
        {
            for (int i = 0; i < 70; ++i)
            {

                SoulScript pSoul = Instantiate(pSoul_) as SoulScript;
                pSoul.transform.parent = pPool_;
                pSoul.gameObject.SetActive(false);
                pSoulQueue_.Enqueue(pSoul);
            }
        }

        // XML 로부터 맵 정보를 불러옴
        List<Level> pLevels = new List<Level>();
        XmlManager pXml = GameMaster.shared.XmlManager;

        // The stage id is cast to eStage, and its enum name selects the XML map file.
        eStage eMapName = (eStage)pGameData_.iStage_;

        if (eMapName == eStage.RoadOfTrick)
            bNoReverse_ = false;

        string sBackground = string.Empty;
        switch (eMapName)
        {
            case eStage.ValleyOfDespair:
                sBackground = "Sprite/Map/landscape_01";
                BGMManager.shared.playBGM(BGMKey.ePlay1, true);
                break;

            case eStage.ValleyOfBones:
                sBackground = "Sprite/Map/landscape_02";
                BGMManager.shared.playBGM(BGMKey.ePlay2, true);
                break;

            case eStage.RoadOfPerseverance:
                sBackground = "Sprite/Map/landscape_03";
                BGMManager.shared.playBGM(BGMKey.ePlay2, true);
                break;
            default:
                sBackground = "Sprite/Map/landscape_00";
                BGMManager.shared.playBGM(BGMKey.ePlay1, true);
                break;
        }

        Sprite pSprite = Resources.Load<Sprite>(sBackground);
        // The loaded background sprite is discarded here and never used.
        pSprite = null;
        XmlNode pMapNode = pXml.LoadData("Data/Map/" + eMapName.ToString());

        XmlNodeList pLevelNodes = pMapNode.SelectNodes("Level");

        foreach (XmlNode pNode in pLevelNodes)
        {
            Level pLevel = new Level(pNode);
            pLevels.Add(pLevel);
            pLevelSpeedRate_.Add(pLevel.f_Speed_);
        }

        // The progress bar is sized to the level count minus one.
        UIManager_Play.shared.InitProgressBar(pLevels.Count - 1);

        // 레벨별 패턴 정보를 확률에 따라 나열하여 pBlockIDList_ 에 추가
        // 레벨별 최대 블럭셋 수를 계산하여 pLevelMaxBlockSetNum_ 에 추가
        {
            // Expands each level into a flat list of block ids. Patterns are drawn at random,
            // weighted by frequency, until the level's tile count is reached. The last pattern may
            // overshoot, so a level can hold more tiles than i_TileNum_.
            int iPatternID;
            Pattern pPattern;
            for (int i = 0; i < pLevels.Count; ++i)
            {
                int iFrequencySum = 0;
                List<int> iCumulativeFrequency = new List<int>();
                for (int j = 0; j < pLevels[i].i_Patterns_.Length; ++j)
                {
                    iPatternID = pLevels[i].i_Patterns_[j];
                    pPattern = pGameData_.GetPattern(iPatternID);
                    iFrequencySum += pPattern.i_Frequency_;
                    iCumulativeFrequency.Add(iFrequencySum);
                }

                int iTileNum = pLevels[i].i_TileNum_;
                int iIndex = 0;
                // A pattern with zero blocks adds nothing to iIndex and would loop forever. A
                // frequency sum of zero makes every draw pick index 0.
                while (iTileNum > iIndex)
                {
                    // Roulette pick. With frequencies 3, 1 and 6 the cumulative list is 3, 4, 10;
                    // a roll of 3 picks the second pattern and a roll of 5 picks the third.
                    int iRandom = UnityEngine.Random.Range(0, iFrequencySum);
                    int iIndexIndex = 0;
                    for(int j = 0; j < iCumulativeFrequency.Count; ++j)
                    {
                        if (iRandom < iCumulativeFrequency[j])
                            break;
                        iIndexIndex++;
                    } 

                    iPatternID = pLevels[i].i_Patterns_[iIndexIndex];
                    pPattern = pGameData_.GetPattern(iPatternID);

                    for (int j = 0; j < pPattern.i_Blocks_.Length; ++j)
                    {
                        pBlockIDList_.Add(pPattern.i_Blocks_[j]);
                    }

                    pPatternMaxBlockSetNum_.Add(pPattern.i_Blocks_.Length);
                    pPatternYellowSoulNum_.Add(pPattern.i_MaxYellowSoulNum_);
                    iIndex += pPattern.i_Blocks_.Length;
                }
                // This per-level block count must match what MakeBlockSet counts as level tiles,
                // or the level never advances.
                pLevelMaxBlockSetNum_.Add(iIndex);
            }
        }

        // 레벨별 속도를 설정하여 맵의 진행속도 설정
        MainPlayManager.shared.SetSpeedRate(pLevelSpeedRate_[iCurrLevel_]);

        // 다음 블럭을 구한다
        pNextBlock_ = pGameData_.GetBlock(pBlockIDList_[iCurrBlock_]);

        // 블럭셋을 생성
        for (int i = 0; i < BLOCK_COUNT; ++i)
        {
            // Builds all 9 sets once in ring order. Each call advances iFrontBlockSetIndex_, so
            // after 9 calls the front index is back at 0.
            MakeBlockSet();
        }
    }

    // 업데이트
    public void UpdateByDeltaTime(float _fDeltaTime)
    {
        // 블럭셋을 이동시킨다
        vBlockSetTransVector_.x = BLOCKSET_DEFAULT_SPEED * _fDeltaTime;           // 보정치를 곱한다

        for (int i = 0; i < BLOCK_COUNT; ++i)
        {
            // All sets move by the same offset each frame, so their 96-unit spacing is kept.
            pBlockSet_[i].transform.position += new Vector3(vBlockSetTransVector_.x, 0.0f, 0.0f);

            pBlockSet_[i].updateLight();

            // Once a set scrolls left of x = 200, its soul colliders are switched on for good.
            if (pBlockSet_[i].transform.position.x < 200)
            {
                pBlockSet_[i].setSoulActivate(true);
            }
        }


        // 사람의 X축 위치보다 완전히 왼쪽에 위치한 블락셋은 메이크블락셋을 호출한다
        if (pBlockSet_[iFrontBlockSetIndex_].transform.position.x < -144.0f)
        {
            // 블락셋에 속한 이펙트 제거
            pBlockSet_[iFrontBlockSetIndex_].clearEffects();

            // 후킹 오브젝트가 유효하다면 풀로 되돌려 놓고, 블락셋의 후킹오브젝트 참조를 해제한다
            Transform pHookingObject = pBlockSet_[iFrontBlockSetIndex_].p_HookingObject_;
            if (pHookingObject != null)
            {
                pBlockSet_[iFrontBlockSetIndex_].p_HookingObject_ = null;

                pHookingObject.parent = pPool_;
                pHookingObject.localPosition = Vector2.zero;
                pHookingObject.gameObject.SetActive(false);
                pHookingObjectQueue_.Enqueue(pHookingObject);
            }

            // 소울(옐로우 소울) 이 유효하다면 풀로 되돌려 놓는다(블루 소울의 경우는 자동으로 반환된다)
            int iCount = pBlockSet_[iFrontBlockSetIndex_].p_SoulQueue_.Count;
            SoulScript pSoul;
            for (int i = 0; i < iCount; ++i)
            {
                pSoul = pBlockSet_[iFrontBlockSetIndex_].p_SoulQueue_.Dequeue();
                pSoul.transform.parent = pPool_;
                pSoul.transform.localPosition = Vector3.zero;
                pSoul.DisableSoul();
                pSoul.gameObject.SetActive(false);
                pSoulQueue_.Enqueue(pSoul);
            }

            // 블락셋의 위치가 맨 아래로 가게 한다
            vBlockSetTransVector_.x = pBlockSet_[LastIndex].transform.position.x + 96.0f;
            pBlockSet_[iFrontBlockSetIndex_].transform.position = vBlockSetTransVector_;

            // Must run after repositioning. MakeBlockSet fills the set at iFrontBlockSetIndex_ and
            // then moves the front index forward.
            MakeBlockSet();
        }

        //거리를 업데이트
        UIManager_Play.shared.UpdateDistance(BLOCKSET_DEFAULT_SPEED * _fDeltaTime / -24);
    }

    // 현재 사람의 X축과 가장 가까운 블락셋의 비어있는지 아닌지 검사
    public bool isCurrBlockEmpty()
    {
        // Assigns pClo as a side effect and calls getClosest twice.
        pClo = getClosest().gameObject;
        return getClosest().isEmpty();
    }

    // 현재 사람의 X축과 가장 가까운 블락셋을 리턴한다.
    public BlockSet getClosest()
    {
        // Picks the set whose x is nearest 120. It returns null if no set lies within 1000 units.
        float fClosest = 1000.0f;
        BlockSet pSelect = null;
        for (int i = 0; i < BLOCK_COUNT; ++i)
        {
            if (Mathf.Abs(pBlockSet_[i].transform.position.x - 120.0f) < fClosest)
            {
                pSelect = pBlockSet_[i];
                fClosest = Mathf.Abs(pBlockSet_[i].transform.position.x - 120.0f);
            }
        }

        return pSelect;
    }

    // 필요한 요소들을 갖춘 블락셋을 만든다
    void MakeBlockSet()
    {
        // 현제 블락셋을 있는 블락를 구한 다음 다음 블락을 구한다
        pCurrBlock_ = pNextBlock_;
        // The block for this set was fetched last call, so the counter now points at the next
        // block id to fetch.
        ++iCurrBlock_;

        // 구하고 있는 타일 수 증가
        iCurrPatternTileNum_++;
        iCurrLevelTileNum_++;

        // 구한 블락의 정보를 이용하여 현제 블락셋을 구성한다

        // 후킹오브젝트가 필요한 경우 후킹오브젝트를 준비하고 활성화시킨 뒤 블락셋의 위치를 재설정해준다
        if (pCurrBlock_.b_Hook_)
        {
            // Each set holds at most one hook, and the pool holds BLOCK_COUNT hooks, so the pool
            // cannot run out.
            Transform pHookingObject = pHookingObjectQueue_.Dequeue();
            pHookingObject.gameObject.SetActive(true);
            pHookingObject.parent = pBlockSet_[iFrontBlockSetIndex_].transform;
            pHookingObject.localPosition = Vector2.zero;
            pBlockSet_[iFrontBlockSetIndex_].p_HookingObject_ = pHookingObject;
        }

        // 아이템을 생성해야 하는 경우
        if (pCurrBlock_.p_Items_ != null)
        {
            // 준비된 블루 소울 또는 준비된 옐로우 소울을 가져온다
            Soul pSoulData;
            // Items of kind 1 become blue souls. Every other kind becomes a yellow soul tagged
            // with the current pattern and that pattern's yellow-soul cap.
            SoulScript pSoul;

            // 아이템 데이터 갯수만큼 반복
            for (int i = 0; i < pCurrBlock_.p_Items_.Length; ++i)
            {
                // 아이템 데이터 불러오기
                pSoulData = pCurrBlock_.p_Items_[i];

                // 아이템 가져오기
                pSoul = pSoulQueue_.Dequeue();

                // 아이템 블럭셋 자식으로 삽입 및 활성화
                pSoul.gameObject.SetActive(true);
                pSoul.transform.parent = pBlockSet_[iFrontBlockSetIndex_].transform;

                // 아이템 위치 설정
                pSoul.transform.localPosition = new Vector3(pSoulData.i_PositionX_, pSoulData.i_PositionY_, 0.1f);

                // 아이템 종류에 따라 알맞은 활성화 함수 실행
                if (pSoulData.i_ItemKind_ == 1)
                {
                    pSoul.EnableBlueSoul(!bNoReverse_);
                }
                else
                {
                    pSoul.i_PatternIndex_ = iCurrPattern_;
                    pSoul.i_MaxYellowSoulNum_ = pPatternYellowSoulNum_[iCurrPattern_];
                    pSoul.EnableYellowSoul(!bNoReverse_);
                }

                // 큐에 삽입
                pBlockSet_[iFrontBlockSetIndex_].p_SoulQueue_.Enqueue(pSoul);
            }
            // 처음 소울 콜라이더 비활성화
            pBlockSet_[iFrontBlockSetIndex_].setSoulActivate(false);
        }

        // Progress is shown as the level number plus the fraction of the level done. With level 2
        // at 30 of 60 tiles the value is 2.5. The first and last levels are not reported here.
        if (iCurrLevel_ > 0 && iCurrLevel_ < pLevelMaxBlockSetNum_.Count - 1)
            UIManager_Play.shared.UpdateProgress((float)iCurrLevelTileNum_ / pLevelMaxBlockSetNum_[iCurrLevel_] + iCurrLevel_);

        // 현재 패턴내 타일 수가 현재 패턴의 최대 타일 수에 도달하면 패턴을 넘어감
        if (iCurrPatternTileNum_ == pPatternMaxBlockSetNum_[iCurrPattern_])
        {
            iCurrPattern_++;        // 패턴 넘어감
            iCurrPatternTileNum_ = 0;   // 패턴내 타일 수 초기화

            // 현제 레벨내 타일 수가 레벨의 최대 타일 수에 도달하면 레벨을 넘어감
            if (iCurrLevelTileNum_ == pLevelMaxBlockSetNum_[iCurrLevel_])
            {
                iCurrLevel_++;      // 레벨 넘어감
                iCurrLevelTileNum_ = 0; // 레벨내 블럭셋 수 초기화                

                // 현제 블럭이 맨 마지막 블록인 경우 더이상 블럭셋을 제작하지 않음
                if (iCurrBlock_ == pBlockIDList_.Count)
                {
                    MainPlayManager.shared.StageClear(BLOCKSET_DEFAULT_SPEED);
                    setSoulColliderEnabled();
                    return;
                }

                // 현제 레벨 수가 맨 마지막 레벨 이전일 때
                if (iCurrLevel_ != pLevelMaxBlockSetNum_.Count - 1)
                {
                    // UIManager 에 다음 레벨로 넘어갔음을 알림
                    UIManager_Play.shared.UpdateLevel(iCurrLevel_);

                    // 다음 레벨로 넘어간 경우 레벨별 속도 설정
                    MainPlayManager.shared.SetSpeedRate(pLevelSpeedRate_[iCurrLevel_]);
                }
            }
        }

        // 다음 블락을 구한다
        pNextBlock_ = pGameData_.GetBlock(pBlockIDList_[iCurrBlock_]);

        // 이전 블락이 바닥이 있는 블락이고 
        if (bNoReverse_)
        {
            // The floor shape depends on whether the previous set had a floor (bLeftFloor_) and
            // whether the next block has one. An open left edge with an open right edge gives a
            // middle piece; a closed right edge gives a right cap.
            if (pCurrBlock_.b_Floor_)
            {
                // 왼쪽바닥
                if (bLeftFloor_)
                {
                    // 만약에 다음 블락도 바닥이 있는 경우
                    if (pNextBlock_.b_Floor_)
                    {
                        // 블락셋의 미드 바닥을 보이게 한다
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlock(getFreeBlock(pMiddleFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloor(pMiddleFloor_);
                    }
                    // 만약에 다음 블락은 바닥이 없는 경우
                    else
                    {
                        // 블락셋의 오른쪽 바닥을 보이게 한다
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlock(getFreeBlock(pRightFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloor(pRightFloor_);
                    }
                }
                // 오른쪽 바닥
                else
                {
                    // 만약에 다음 블락도 바닥이 있는 경우
                    if (pNextBlock_.b_Floor_)
                    {
                        // 블락셋의 왼쪽 바닥을 보이게 한다
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlock(getFreeBlock(pLeftFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloor(pLeftFloor_);
                    }
                    // 만약에 다음 블락은 바닥이 없는 경우
                    else
                    {
                        // 블럭셋의 독립 바닥을 보이게 한다.
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlock(getFreeBlock(pAloneFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloor(pAloneFloor_);
                    }
                }
            }

            // 만약 이전 블락셋이 바닥이 없는 블락이라면
            else
            {
                // 블락셋의 모든 바닥을 지운다
                if (b3D_)
                    pBlockSet_[iFrontBlockSetIndex_].HideFloorBlock();
                else
                    pBlockSet_[iFrontBlockSetIndex_].HideFloor();
            }
        }

        // 역할이 반전된 버전
        else
        {
            // 이전 블락이 바닥이 없다면
            if (!pCurrBlock_.b_Floor_)
            {
                // 왼쪽바닥
                if (bLeftFloor_)
                {
                    // 다음 블락이 바닥이 있는 경우
                    if (pNextBlock_.b_Floor_)
                    {
                        // 블락셋의 독립 바닥을 보이게 한다
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlockReverse(getFreeBlock(pAloneFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorReverse(pAloneFloor_);
                    }

                    // 바닥이 없다면
                    else
                    {
                        // 블락셋의 왼쪽 바닥을 보이게 한다.
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlockReverse(getFreeBlock(pLeftFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorReverse(pLeftFloor_);
                    }
                }
                else
                {
                    // 다음 블락이 바닥이 있는 경우
                    if (pNextBlock_.b_Floor_)
                    {
                        // 블락셋의 오른쪽 바닥을 보이게 한다
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlockReverse(getFreeBlock(pRightFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorReverse(pRightFloor_);
                    }
                    else
                    {
                        // 블락셋의 미드 바닥을 보이게 한다
                        if (b3D_)
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorBlockReverse(getFreeBlock(pMiddleFloors_));
                        else
                            pBlockSet_[iFrontBlockSetIndex_].ChangeFloorReverse(pMiddleFloor_);
                    }
                }
            }

            // 만약 이전 블락셋이 바닥이 있는 블락이라면
            else
            {
                // 블락셋의 모든 바닥을 지운다
                if (b3D_)
                    pBlockSet_[iFrontBlockSetIndex_].HideFloorBlockReverse();
                else
                    pBlockSet_[iFrontBlockSetIndex_].HideFloorReverse();
            }
        }

        // Stores whether this block had a floor, which sets the left edge of the next set.
        bLeftFloor_ = pCurrBlock_.b_Floor_;

        // 인덱스 순환
        iFrontBlockSetIndex_ = NextIndex;
    }

    /// <summary>
    /// Returns the first unused pooled floor. It returns null when every slot of that kind is in
    /// use.
    /// </summary>
    Prefab getFreeBlock(Prefab[] pPrefabs)
    {
        foreach(Prefab pPrefab in pPrefabs)
        {
            if (!pPrefab.bIsUsing_)
                return pPrefab;
        }
        return null;
    }
    #endregion

    // 투명 블락셋의 소울 예약 하기
    void setSoulColliderEnabled()
    {
        // On stage clear, the soul colliders of every set are switched on.
        for (int i = 0; i < BLOCK_COUNT; i++)
        {
            pBlockSet_[i].setSoulActivate(true);
        }
    }
}
