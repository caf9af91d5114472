/*
 * Plays sound effects from a clip table indexed by SFXKey, which a single persistent SFXManager
 * loads from Resources. Each request becomes an SFXInfo that owns a child GameObject with its own
 * AudioSource. Each frame the manager's Update calls update() on every delayed entry, then on
 * every played entry, and drops those that return true. A delayed entry only waits out its delay
 * and then starts a fresh play. SFXInfo reads SFXManager.shared for the clip table, volume and
 * parent, so the manager must exist before any entry is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sound request with its own GameObject; it can be a single key, a head clip followed by a
/// looping tail, or a random pick among several keys.
/// </summary>
public class SFXInfo
{
	public SFXKey iKey_;
	public SFXKey[] pKeys_;
	public bool bRandom_;
	/// <summary>
	/// Countdown in seconds, lowered by update() each frame; a value below zero means the current
	/// clip or delay has run out.
	/// </summary>
	public float fTime_;
	public bool bLoop_;
	public Vector3 vPosition_;
	public GameObject pGameObject_;
	public bool bWillReduceBGM_;

	/// <summary>
	/// eSFXMAX means there is no tail; it is also the clip table's length, so it never indexes a
	/// clip.
	/// </summary>
	public SFXKey iLoopTail_ = SFXKey.eSFXMAX;
	public bool bDelay_ = true;
	
	/// <summary>
	/// Delayed entry: the object is built but not played. fTime_ is assigned after initGameObject,
	/// which sets it to the clip length, so the delay is the value that counts.
	/// </summary>
	public SFXInfo(SFXKey iKey,
				   float fTime,
				   bool bLoop,
				   Vector3 vPosition,
				   bool bDelay,
				   bool bWillReduceBGM)
	{
		iKey_		 = iKey;
		
		bRandom_	 = false;
		
		bLoop_		 = bLoop;
		
		vPosition_	 = vPosition;
		
		pGameObject_ = null;
		
		bDelay_		 = bDelay;
		
		initGameObject();
		fTime_		 = fTime;
		
		bWillReduceBGM_ = bWillReduceBGM;
	}
	
	/// <summary>
	/// Plays at once, and the countdown comes from initGameObject's clip length.
	/// </summary>
	public SFXInfo(SFXKey iKey,
				   float fTime,
				   bool bLoop,
				   Vector3 vPosition,
				   bool bWillReduceBGM)
	{
		iKey_		 = iKey;
		
		bRandom_	 = false;

		bLoop_		 = bLoop;

		vPosition_	 = vPosition;
		
		pGameObject_ = null;
		
		bDelay_		 = false;
		
		initGameObject();
		pGameObject_.audio.Play();
		
		bWillReduceBGM_ = bWillReduceBGM;
	}
	
	/// <summary>
	/// The head plays once (bLoop_ false); when update() sees it has stopped, it switches the same
	/// AudioSource to the tail and loops it.
	/// </summary>
	public SFXInfo(SFXKey iHead,
				   SFXKey iLoopTail,
				   Vector3 vPosition,
				   bool bWillReduceBGM)
	{
		iKey_		 = iHead;
		
		iLoopTail_	 = iLoopTail;
		
		bRandom_	 = false;
		
		bLoop_		 = false;
		
		vPosition_	 = vPosition;
		
		pGameObject_ = null;
		
		bDelay_		 = false;
		
		initGameObject();
		pGameObject_.audio.Play();
		
		bWillReduceBGM_ = bWillReduceBGM;
	}
	
	/// <summary>
	/// bRandom_ must be set before initGameObject, which uses it to choose randomClip.
	/// </summary>
	public SFXInfo(SFXKey[] pKeys,
				   float fTime,
				   bool bLoop,
				   Vector3 vPosition,
				   bool bWillReduceBGM)
	{
		pKeys_		 = pKeys;
		
		bRandom_	 = true;
		
		bLoop_		 = bLoop;
		
		vPosition_	 = vPosition;
		
		pGameObject_ = null;
		
		bDelay_		 = false;

		initGameObject();
		pGameObject_.audio.Play();
		
		bWillReduceBGM_ = bWillReduceBGM;
	}
	
	/// <summary>
	/// Reads bLoop_, bRandom_, vPosition_ and the keys, so each constructor sets them before this
	/// call. Parenting under the manager keeps the object across scene loads.
	/// </summary>
	void initGameObject()
	{
		if(SFXManager.shared.pSFXs_ == null) {
			SFXManager.shared.initSounds();
		}
		
		pGameObject_ = new GameObject();
		
		pGameObject_.transform.parent = SFXManager.shared.transform;
		pGameObject_.transform.position = vPosition_;
		
		pGameObject_.AddComponent<AudioSource>();
		pGameObject_.audio.loop   = bLoop_;
		
		// 이 시점에 일관된 볼륨값으로 맞춰줌. 이후 볼륨조절은 여기서만.
		pGameObject_.audio.volume = SFXManager.shared.fSFXVolume_;
		
		if(bRandom_) {
			randomClip();
		} else {
			pGameObject_.name = iKey_.ToString();
			pGameObject_.audio.clip = SFXManager.shared.pSFXs_[(int)iKey_];
			// A key whose table slot was never loaded leaves the clip null, and this line then
			// throws.
			fTime_ = pGameObject_.audio.clip.length;
		}
	}
	
	/// <summary>
	/// The entry stays in its list; clearing loop and time stops update() from treating it as
	/// looping so that it can be removed later.
	/// </summary>
	public void stop()
	{
		fTime_ = 0;
		bLoop_ = false;
		if(pGameObject_ != null) {
			if(pGameObject_.audio != null && pGameObject_.audio.isPlaying) {
				pGameObject_.audio.Stop();
			}
			
			GameObject.Destroy(pGameObject_);
		}
	}
	
	/// <summary>
	/// Range with ints excludes the upper bound, so every index from 0 to Length-1 can be picked;
	/// an empty array would throw. The source never loops itself, so a looping random entry gets a
	/// new pick each time fTime_ runs out.
	/// </summary>
	void randomClip()
	{
		pGameObject_.audio.loop = false;
		var tempKey = pKeys_[UnityEngine.Random.Range(0, pKeys_.Length)];
		
		pGameObject_.name = tempKey.ToString();
		
		pGameObject_.audio.clip = SFXManager.shared.pSFXs_[(int)tempKey];
		// A non-looping pick gets 0, so update() ends it as soon as the source stops playing.
		fTime_ = bLoop_ ? SFXManager.shared.pSFXs_[(int)tempKey].length : 0;
	}
	
	/// <summary>
	/// After this the entry counts as looping, so update() keeps it until stop().
	/// </summary>
	void changeToLoopTail()
	{
		bLoop_ = true;
		pGameObject_.audio.loop = true;
		
		pGameObject_.name = iLoopTail_.ToString();
		
		pGameObject_.audio.clip = SFXManager.shared.pSFXs_[(int)iLoopTail_];
		fTime_ = SFXManager.shared.pSFXs_[(int)iLoopTail_].length;
		pGameObject_.audio.Play();
	}
	
	/// <summary>
	/// For a random entry, iKey_ is never set, so the match is made against pKeys_ instead. A
	/// head-and-tail entry matches either key.
	/// </summary>
	public bool containsKey(SFXKey iKey)
	{
		if(!bRandom_)
		{
			return iKey_ == iKey || iLoopTail_ == iKey;
		}
		else
		{
			foreach(var key in pKeys_)
			{
				if(key == iKey)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true only when the entry is finished and its object is gone, which tells the manager
	/// to remove it. Looping entries always return false, so only stop() ends them; a delayed entry
	/// ends when its delay is over, whether it will loop or not.
	/// </summary>
	public bool update()
	{
		fTime_ -= Time.deltaTime;
		if(fTime_ < 0)
		{
			// A delayed entry skips this branch even if bLoop_ is set, so its loop flag is only
			// carried over to the play it starts.
			if(bLoop_ && !bDelay_)
			{
				// A fixed looping clip repeats through AudioSource.loop; only random entries need
				// a new clip and a new countdown.
				if(bRandom_)
				{
					randomClip();
					pGameObject_.audio.Play();
				}
				return false;
			}
			else if(pGameObject_ == null)
			{
				return true;
			}
			else if(pGameObject_.audio == null || !pGameObject_.audio.isPlaying)
			{
				if(iLoopTail_ != SFXKey.eSFXMAX) {
					// Example: head eHooking ends, then the tail clip starts looping on the same
					// object and the entry stays.
					changeToLoopTail();
					return false;
				}
				
				GameObject.Destroy(pGameObject_);
				return true;
			}
		}
		
		return false;
	}
}

public class SFXManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake; later instances destroy themselves.
	/// </summary>
	public static SFXManager shared = null;
	
	/// <summary>
	/// Indexed by (int)SFXKey, length eSFXMAX; null after releaseSounds until play or
	/// initGameObject reloads it.
	/// </summary>
	public AudioClip[] pSFXs_ = null;
	
	private List<SFXInfo> pDelayedSFXs_ = new List<SFXInfo>();
	
	private List<SFXInfo> pPlayedSFX_ = new List<SFXInfo>();
	
	/// <summary>
	/// Every play method does nothing while this is false; it is set to the opposite of
	/// BGMManager.IsMusicOn().
	/// </summary>
	public bool bOn_;
	
	public float fSFXVolume_ = 1;
	
	void Awake ()
	{
		if(shared == null) {
			shared = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate (gameObject);
			return;
		}
		
		useGUILayout = false;
		
		setParent(Application.loadedLevel);
		initSounds();
	}

	void OnLevelWasLoaded(int iLevel)
	{
		setParent(iLevel);
	}
	
	/// <summary>
	/// Calls without a position play at this transform, so only levels 2 and 3 move it to a named
	/// object.
	/// </summary>
	void setParent(int iLevel)
	{
		if(iLevel == 2) {
			transform.position = GameObject.Find("_Manager").transform.position;
		} else if(iLevel == 3) {
			transform.position = GameObject.Find("HKPlayer").transform.position;
		}
	}
	
	void Start () {
		checkBackgroundMusic();
	}
	
	void OnApplicationPause(bool bPause)
	{
		if(!bPause) {
			checkBackgroundMusic();
		}
	}
	
	void checkBackgroundMusic()
	{
		bOn_ = !BGMManager.IsMusicOn();
	}
	
	public static void ClearManager() {
		if(shared != null) {
			shared.clearManager();
		}
	}

	void clearManager()
	{
		releaseSounds();
	}
	
	/// <summary>
	/// Keys not listed here keep a null slot.
	/// </summary>
	public void initSounds()
	{
		pSFXs_ = new AudioClip[(int)SFXKey.eSFXMAX];
		pSFXs_[(int)SFXKey.eBonus] = Resources.Load<AudioClip>("Sound/efx_bonus");
		pSFXs_[(int)SFXKey.eClick] = Resources.Load<AudioClip>("Sound/efx_click");
		pSFXs_[(int)SFXKey.eFalling] = Resources.Load<AudioClip>("Sound/efx_falling");
		pSFXs_[(int)SFXKey.eGameClear] = Resources.Load<AudioClip>("Sound/efx_gameclear");
		pSFXs_[(int)SFXKey.eGameOver] = Resources.Load<AudioClip>("Sound/efx_gameover");
		pSFXs_[(int)SFXKey.eGameStart] = Resources.Load<AudioClip>("Sound/efx_gamestart");
		pSFXs_[(int)SFXKey.eHookOK] = Resources.Load<AudioClip>("Sound/efx_hook_ok");
		pSFXs_[(int)SFXKey.eHooking] = Resources.Load<AudioClip>("Sound/efx_hooking");
		pSFXs_[(int)SFXKey.eItemAttacked] = Resources.Load<AudioClip>("Sound/efx_item_attacked");
		pSFXs_[(int)SFXKey.eItemBlue0] = Resources.Load<AudioClip>("Sound/efx_item_blue_0");
		pSFXs_[(int)SFXKey.eItemBlue1] = Resources.Load<AudioClip>("Sound/efx_item_blue_1");
		pSFXs_[(int)SFXKey.eItemBlue2] = Resources.Load<AudioClip>("Sound/efx_item_blue_2");
		pSFXs_[(int)SFXKey.eItemCasting] = Resources.Load<AudioClip>("Sound/efx_item_casting");
		pSFXs_[(int)SFXKey.eItemEffect] = Resources.Load<AudioClip>("Sound/efx_item_effect");
		pSFXs_[(int)SFXKey.eItemRed0] = Resources.Load<AudioClip>("Sound/efx_item_red_0");
		pSFXs_[(int)SFXKey.eItemRed1] = Resources.Load<AudioClip>("Sound/efx_item_red_1");
		pSFXs_[(int)SFXKey.eItemRed2] = Resources.Load<AudioClip>("Sound/efx_item_red_2");
		pSFXs_[(int)SFXKey.eItemRed3] = Resources.Load<AudioClip>("Sound/efx_item_red_3");
		pSFXs_[(int)SFXKey.eItemRed4] = Resources.Load<AudioClip>("Sound/efx_item_red_4");
		pSFXs_[(int)SFXKey.eJump] = Resources.Load<AudioClip>("Sound/efx_jump");
		pSFXs_[(int)SFXKey.eOriasRaven] = Resources.Load<AudioClip>("Sound/efx_orias_raven");
		pSFXs_[(int)SFXKey.eRaven] = Resources.Load<AudioClip>("Sound/efx_raven");
		pSFXs_[(int)SFXKey.eRun] = Resources.Load<AudioClip>("Sound/efx_run");
		pSFXs_[(int)SFXKey.eScream] = Resources.Load<AudioClip>("Sound/efx_scream");
		pSFXs_[(int)SFXKey.eSpeedUp] = Resources.Load<AudioClip>("Sound/efx_speedup");
		pSFXs_[(int)SFXKey.eTumble] = Resources.Load<AudioClip>("Sound/efx_tumble");
	}
	
	/// <summary>
	/// Destroys the objects of all entries, delayed and playing, then drops the clip table.
	/// </summary>
	public void releaseSounds()
	{
		foreach(var pSFX in pDelayedSFXs_) {
			GameObject.Destroy(pSFX.pGameObject_);
		}
		
		pDelayedSFXs_.Clear();
		
		foreach(var pSFX in pPlayedSFX_) {
			GameObject.Destroy(pSFX.pGameObject_);
		}
		
		pPlayedSFX_.Clear();
		
		if(pSFXs_ != null) {
			pSFXs_ = null;
		}
	}

	public void Update ()
	{
		// Removals are collected and applied after each loop, since changing a List inside its
		// foreach throws.
		ArrayList pCleanupList = new ArrayList();
		
		foreach(var pSFX in pDelayedSFXs_)
		{
			// When a delayed entry is done, it is played at the manager's position, looping or
			// reducing the music as it was asked.
			if(pSFX.update())
			{
				// This happens before the played list is processed, so the new entry gets its
				// first update() in the same frame.
				play(pSFX.iKey_, transform.position, pSFX.bLoop_, pSFX.bWillReduceBGM_);
				pCleanupList.Add(pSFX);
			}
		}
		
		foreach(var pCleanup in pCleanupList)
		{
			pDelayedSFXs_.Remove((SFXInfo)pCleanup);
		}
		
		pCleanupList.Clear();
		
		foreach(var pSFX in pPlayedSFX_)
		{
			if(pSFX.update())
			{
				pCleanupList.Add(pSFX);
			}
		}
		
		foreach(var pCleanup in pCleanupList)
		{
			pPlayedSFX_.Remove((SFXInfo)pCleanup);
		}
		
		pCleanupList.Clear();
	}
	
	/// <summary>
	/// Only entries already playing count; pending delayed entries do not.
	/// </summary>
	public bool willReduceBGM()
	{
		foreach(var pSFX in pPlayedSFX_)
		{
			if(pSFX.bWillReduceBGM_) {
				return true;
			}
		}
		
		return false;
	}
	
	public void playWithReducingBGM(SFXKey iKey)
	{
		play (iKey, transform.position, false, true);
	}
	
	public void play(SFXKey iKey)
	{
		play (iKey, transform.position, false, false);
	}
	
	public void play(SFXKey iKey, Vector3 vPos)
	{
		play (iKey, vPos, false, false);
	}
	
	public void play(SFXKey iKey, bool bLoop)
	{
		play (iKey, transform.position, bLoop, false);
	}
	
	public void play(SFXKey iKey, Vector3 vPosition, bool bLoop, bool bWillReduceBGM)
	{
		if(bOn_)
		{
			// 이미 플레이 중이라면 무시
			if(bLoop && isPlaying(iKey))
			{
				return;
			}
			
			// ClearManager drops the clip table; it is rebuilt at the next play.
			if(pSFXs_ == null)
			{
				initSounds();
			}
			
			var pInfo = new SFXInfo(iKey,
									bLoop ? pSFXs_[(int)iKey].length : 0,
									bLoop,
									vPosition,
									bWillReduceBGM);
			
			pPlayedSFX_.Add(pInfo);
		}
	}
	
	public bool isPlaying(SFXKey iKey)
	{
		foreach(var info in pPlayedSFX_)
		{
			if(info.iKey_ == iKey || info.containsKey(iKey))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike the keyed play, a head-and-tail request is never checked for being already playing.
	/// </summary>
	public void play(SFXKey iHead, SFXKey iLoopTail)
	{
		if(bOn_)
		{
			var pInfo = new SFXInfo(iHead,
									iLoopTail,
									transform.position,
									false);
			
			pPlayedSFX_.Add(pInfo);
		}
	}
	
	public void play(SFXKey[] pKeys)
	{
		play(pKeys, transform.position, false);
	}
	
	public void play(SFXKey[] pKeys, Vector3 vPos)
	{
		play(pKeys, vPos, false);
	}
	
	public void play(SFXKey[] pKeys, bool bLoop)
	{
		play (pKeys, transform.position, bLoop);
	}
	
	public void play(SFXKey[] pKeys, Vector3 vPosition, bool bLoop)
	{
		if(bOn_)
		{
			var pInfo = new SFXInfo(pKeys,
									0,
									bLoop,
									vPosition,
									false);
			
			pPlayedSFX_.Add(pInfo);
		}
	}
	
	/// <summary>
	/// Every matching entry is stopped; update() removes them on later frames.
	/// </summary>
	public void stop(SFXKey iKey)
	{
		foreach(var info in pPlayedSFX_)
		{
			if(info.iKey_ == iKey || info.containsKey(iKey))
			{
				info.stop();
			}
		}
	}
	
	public void playWithDelay(SFXKey iKey, float fTime, bool bLoop, bool bWillReduceBGM = false)
	{
		if(bOn_)
		{
			// 이미 플레이 중이라면 무시
			if(bLoop && isPlaying(iKey))
			{
				return;
			}
			
			var pInfo = new SFXInfo(iKey,
									fTime,
									bLoop,
									transform.position,
									true,
									bWillReduceBGM);
			
			pDelayedSFXs_.Add(pInfo);
		}
	}
}
