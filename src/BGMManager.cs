/*
 * Keeps one background music track playing at a time through a single persistent singleton,
 * loading its clip from Resources when it is played. playBGM starts a track at once when nothing
 * is playing; otherwise it flags a fade-out, and Update lowers the volume before stopBGMNow and
 * playBGMNow switch to the queued track. stopBGM queues eNone, so the fade ends in silence. Clips
 * are released when replaced or stopped. While music plays, Update eases the volume toward
 * fBGMVolume_, or toward a fifth of it when SFXManager asks to reduce music.
 */
using UnityEngine;

[RequireComponent(typeof (AudioClip))]
public class BGMManager : MonoBehaviour
{
    public static BGMManager shared;
    AudioSource pBGM_;
    public float fBGMVolume_ = 1.0f;

    /// <summary>
    /// Indexed by the integer value of a BGMKey; eNone's value is the table length, so it never
    /// indexes a clip.
    /// </summary>
    BGMClip[] pBGMs_;

    /// <summary>
    /// While set, Update fades the volume down and didLoadBGM reports false.
    /// </summary>
    bool bNeedToFadeoutBGM_;
    BGMKey iNeedToPlayBGM_ = BGMKey.eNone;
    BGMKey iCurrBGM_ = BGMKey.eNone;

    bool bOn_ = true;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself before
        // initialising anything.
        if (shared == null)
        {
            shared = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        useGUILayout = false;

        setParent(Application.loadedLevel);

        initSounds();

        pBGM_ = gameObject.AddComponent<AudioSource>();
        pBGM_.loop = true;
    }

    void OnLevelWasLoaded(int iLevel)
    {
        setParent(iLevel);
    }

    void setParent(int iLevel)
    {
        // For scene indices 2 and 3 the manager moves to the position of a named scene object;
        // other scenes leave it where it is.
        if (iLevel == 2)
        {
            transform.position = GameObject.Find("_Manager").transform.position;
        }
        else if (iLevel == 3)
        {
            transform.position = GameObject.Find("HKPlayer").transform.position;
        }
    }

    public static bool IsMusicOn()
    {
        return false;
    }

    void Start()
    {
        checkBackgroundMusic();
    }

    void OnApplicationPause(bool bPause)
    {
        if (bPause) return;

        checkBackgroundMusic();
    }

    void checkBackgroundMusic()
    {
        // The music flag is the inverse of IsMusicOn; when off, the source is muted and stopped.
        bOn_ = !IsMusicOn();

        if (bOn_)
        {
            pBGM_.volume = fBGMVolume_;
        }
        else
        {
            pBGM_.volume = 0.0f;
            pBGM_.Stop();
        }
    }

    public static void ClearManager()
    {
        if (shared != null)
        {
            shared.clearManager();
        }
    }

    void clearManager()
    {
        pBGM_.Stop();
        pBGM_.clip = null;

        // Releases every clip and nulls the table; playBGMNow rebuilds it through initSounds on
        // the next play.
        if (pBGMs_ != null)
        {
            foreach (BGMClip pClip in pBGMs_)
            {
                pClip.release();
            }
        }
        pBGMs_ = null;
        iCurrBGM_ = BGMKey.eNone;
    }

    void initSounds()
    {
        pBGMs_ = new BGMClip[(int)BGMKey.eNone];

        pBGMs_[0] = new BGMClip("Sound/bgm_mainmenu");
        pBGMs_[1] = new BGMClip("Sound/bgm_gameplay");
        pBGMs_[2] = new BGMClip("Sound/bgm_gameplay_2");
        pBGMs_[3] = new BGMClip("Sound/bgm_ending");
    }

    public bool didLoadBGM()
    {
        return !bNeedToFadeoutBGM_;
    }

    void Update()
    {
        if (bNeedToFadeoutBGM_)
        {
            if (pBGM_.volume > 0.1f)
            {
                // Lowers the volume by 3 per second, so from 1.0 it crosses 0.1 in about 0.3
                // seconds whatever the frame rate.
                pBGM_.volume -= Time.deltaTime * 3.0f;
            }
            else
            {
                stopBGMNow();

                // An eNone target means the fade came from stopBGM and ends in silence.
                if (iNeedToPlayBGM_ != BGMKey.eNone)
                {
                    playBGMNow(iNeedToPlayBGM_);
                }

                bNeedToFadeoutBGM_ = false;
            }
        }
        else if (bOn_ && pBGM_.isPlaying)
        {
            if (SFXManager.shared.willReduceBGM())
            {
                // Moves a fraction deltaTime*5 of the gap toward 20% of the set volume; at volume
                // 1.0, target 0.2 and deltaTime 0.02, one frame drops it by 0.08.
                pBGM_.volume += ((fBGMVolume_ * 0.2f) - pBGM_.volume) * Time.deltaTime * 5.0f;
            }
            else
            {
                pBGM_.volume += (fBGMVolume_ - pBGM_.volume) * Time.deltaTime * 5.0f;
            }
        }
    }

    public void playBGM(BGMKey iKey, bool bLoop = true)
    {
        if (!bOn_) return;

        pBGM_.loop = bLoop;

        if (pBGM_.isPlaying)
        {
            // Asking for the track already playing keeps it, so it does not restart, and drops a
            // pending fade-out to another track or to silence.
            if (iCurrBGM_ == iKey)
            {
                bNeedToFadeoutBGM_ = false;
                return;
            }

            bNeedToFadeoutBGM_ = true;
            iNeedToPlayBGM_ = iKey;
        }
        else
        {
            playBGMNow(iKey);
        }
    }

    void playBGMNow(BGMKey iKey)
    {
        if (!bOn_) return;

        // ClearManager drops the clip table; it is rebuilt at the next play.
        if (pBGMs_ == null) initSounds();

        // Releases the previous clip before loading the new one, so at most one track's clip stays
        // loaded.
        if (iCurrBGM_ != BGMKey.eNone)
        {
            pBGMs_[(int)iCurrBGM_].release();
        }

        if (iKey != BGMKey.eNone)
        {
            iCurrBGM_ = iKey;

            if (!pBGMs_[(int)iCurrBGM_].bLoaded_) pBGMs_[(int)iCurrBGM_].loadResource();

            pBGM_.clip = pBGMs_[(int)iCurrBGM_].pAudioClip_;
            pBGM_.volume = fBGMVolume_;
            pBGM_.Play();
        }
    }

    public void stopBGM()
    {
        bNeedToFadeoutBGM_ = true;
        iNeedToPlayBGM_ = BGMKey.eNone;
    }

    void stopBGMNow()
    {
        if (iCurrBGM_ != BGMKey.eNone)
        {
            pBGMs_[(int)iCurrBGM_].release();
        }

        pBGM_.Stop();

        iCurrBGM_ = BGMKey.eNone;
    }

    public static BGMKey ParseBGM(string sKey)
    {
        // Matches the exact enum name, such as the name of BGMKey value 0; any unmatched string
        // returns eNone, and only "none" skips the log.
        for (int i = 0; i < (int)BGMKey.eNone; i++)
        {
            BGMKey iKey = (BGMKey)i;
            if (iKey.ToString() == sKey)
            {
                return iKey;
            }
        }

        if (sKey != "none")
        {
            Debug.Log("BGM KEY IS WRONG : " + sKey);
        }

        return BGMKey.eNone;
    }

    public void setBGMVolume(float fVolume)
    {
        fBGMVolume_ = fVolume;

        // Applies the new volume at once, except when music is off.
        if (bOn_)
        {
            pBGM_.volume = fBGMVolume_;
        }
        else
        {
            pBGM_.volume = 0.0f;
        }
    }
}

public class BGMClip
{
    public AudioClip pAudioClip_;
    public string sPath_;
    public bool bLoaded_;

    public BGMClip(string sPath)
    {
        sPath_ = sPath;
        bLoaded_ = false;
    }

    public void loadResource()
    {
        pAudioClip_ = Resources.Load<AudioClip>(sPath_);
        bLoaded_ = true;
    }

    public void release()
    {
        // Only a loaded clip resets the flag, so playBGMNow reloads it the next time it plays.
        if (pAudioClip_ != null)
        {
            pAudioClip_ = null;
            bLoaded_ = false;
        }
    }
}
