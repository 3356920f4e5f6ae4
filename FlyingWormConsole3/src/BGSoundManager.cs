/*
 * Loads every sound-effect clip and every background-music clip at Awake into two enum-keyed
 * dictionaries. It then plays them through one looping background AudioSource on this object and a
 * fixed pool of child AudioSources for effects. PlayBGM swaps the background clip only when it
 * differs from the current one and hands the source to StageMusic if one exists; StopBg and
 * StopBGM clear the clip and reset StageMusic. PlaySound takes the first pooled source that is
 * idle. Most members dereference m_bgSound or m_audioSources, which exist only after Awake has
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 音频管理类
/// </summary>
public class BGSoundManager : Singleton<BGSoundManager>
{
    //音频路径地址
    public string ResourceDir = "Prefabs/Sounds";
    /// <summary>
    /// Size of the effect pool. GetAvailableSource scans exactly this many entries, so while 25
    /// effects are still sounding, a 26th finds no free source and is dropped with an error log.
    /// </summary>
    private int m_allAudioCount = 25;

    /// <summary>
    /// Holds only clips that loaded; a failed load is logged and left out, so ContainsKey doubles
    /// as a "clip exists" check in PlaySound and PlayBGM.
    /// </summary>
    private Dictionary<SoundType, AudioClip> m_allAudioDic = new Dictionary<SoundType, AudioClip>();
    private Dictionary<BGMType, AudioClip> m_allBGMDic = new Dictionary<BGMType, AudioClip>();

    private AudioSource m_bgSound;
    private AudioSource m_effectSound;
    private AudioSource[] m_audioSources;
    private bool mute = false;

    public bool Mute
    {
        get
        {
            return mute;
        }

        set
        {
            // Only the background source is muted; pooled effect sources keep their own mute state
            // and stay audible.
            m_bgSound.mute = value;
            mute = value;
        }
    }

    public float audiotime()
    {
        return m_bgSound.time;
    }
    public float BgVolume
    {
        get { return m_bgSound.volume; }
        set { m_bgSound.volume = value; }
    }

    public void Awake()
    {
        InitAudioRes();
        AddAudioSources();
    }

    /// <summary>
    /// 动态添加音频播放器
    /// </summary>
    private void AddAudioSources()
    {
        // Each pooled source lives on its own child GameObject of this manager, so the pool
        // follows this object's lifetime.
        m_audioSources = new AudioSource[m_allAudioCount];
        for (int i = 0; i < m_allAudioCount; i++)
        {
            GameObject tempAudioSource = new GameObject("AudioSource");
            tempAudioSource.transform.SetParent(this.transform);

            m_audioSources[i] = tempAudioSource.AddComponent<AudioSource>();
        }

        // The background source sits on this object itself rather than a child. Its loop flag is
        // overwritten by every PlayBGM call's isLoop argument.
        m_bgSound = gameObject.AddComponent<AudioSource>();
        m_bgSound.playOnAwake = true;
        m_bgSound.loop = true;
    }

    /// <summary>
    /// 载入音频数据
    /// </summary>
    private void InitAudioRes()
    {
        // Iterates every SoundType member, so adding a member needs a matching clip under the
        // folder LoadAudioClip reads, or an error is logged at startup.
        foreach (SoundType _audioType in Enum.GetValues(typeof(SoundType)))
        {
            AudioClip _tempClip = CommonMeth.LoadAudioClip(_audioType);
            if (_tempClip != null)
            {
                m_allAudioDic[_audioType] = _tempClip;
            }
            else
            {
                Debug.LogError("audio null," + _audioType);
            }
        }

        foreach (BGMType _bgmType in Enum.GetValues(typeof(BGMType)))
        {
            AudioClip _tempClip = CommonMeth.LoadBGMClip(_bgmType);
            if (_tempClip != null)
            {
                m_allBGMDic[_bgmType] = _tempClip;
            }
            else
            {
                Debug.LogError("No this BGM AudioClip. " + _bgmType);
            }

        }
    }

    /// <summary>
    /// Reloads only the BGMSound entry, because LoadBGMClip resolves that type from
    /// ParameterData.songName. Call it after changing the song name and before PlayBGM; a failed
    /// load keeps the previous clip.
    /// </summary>
    public void ChangeBGSound()
    {
        AudioClip _tempClip = CommonMeth.LoadBGMClip(BGMType.BGMSound);
        if (_tempClip != null)
        {
            m_allBGMDic[BGMType.BGMSound] = _tempClip;
        }
    }

    /// <summary>
    /// 停止播放背景声音
    /// </summary>
    public void StopBg()
    {
        // The clip check makes a second StopBg in a row a no-op, so StageMusic.Reset runs once per
        // stop.
        if (m_bgSound.clip != null)
        {
            m_bgSound.Stop();
            m_bgSound.clip = null;
            if (StageMusic.Instance != null)
            {
                StageMusic.Instance.Reset();
            }
        }

    }

    public void PauseBg()
    {
        if (m_bgSound.clip != null)
        {
            m_bgSound.Pause();
        }
    }

    /// <summary>
    /// After PauseBg, Play resumes from the paused position; after StopBg the clip is null and
    /// nothing happens.
    /// </summary>
    public void ContiueBg()
    {
        if (m_bgSound.clip != null)
        {
            m_bgSound.Play();
        }
    }

    /// <summary>
    /// 播放背景声音
    /// </summary>
    /// <param name="bType"></param>
    public void PlayBGM(BGMType bType, bool isLoop = true)
    {
        // Comparing with the current clip means that calling again with the type already assigned
        // neither restarts the track nor reapplies isLoop or pitch. After StopBGM clears the clip,
        // the same type plays again from the start.
        if (m_allBGMDic.ContainsKey(bType) && m_bgSound.clip != m_allBGMDic[bType])
        {
            m_bgSound.clip = m_allBGMDic[bType];
            m_bgSound.loop = isLoop;
            // Pitch follows the same speed factor that GameMusicWork assigns to Time.timeScale,
            // keeping music in step with scaled game time.
            m_bgSound.pitch = ParameterData.moveSpeed;
            m_bgSound.Play();

            if (StageMusic.Instance != null)
            {
                StageMusic.Instance.Init(m_bgSound);
            }

        }
    }

    public void StopBGM()
    {
        if (m_bgSound.clip != null)
        {
            m_bgSound.Stop();
            m_bgSound.clip = null;
            if (StageMusic.Instance != null)
            {
                StageMusic.Instance.Reset();
            }
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="aType">音效类型</param>
    public void PlaySound(SoundType aType)
    {
        // When every pooled source is busy this is null and the effect is skipped.
        AudioSource _tempSource = GetAvailableSource();
        if (_tempSource != null)
        {
            if (m_allAudioDic.ContainsKey(aType))
            {
                _tempSource.clip = m_allAudioDic[aType];
                // Effects always play at half volume, independent of BgVolume and Mute.
                _tempSource.volume = 0.5f;
                _tempSource.Play();
            }
        }
    }

    public void OnMuteButtonDown()
    {
        Mute = true;
    }

    public void OnNotMuteButtonDown()
    {
        Mute = false;
    }
    /// <summary>
    /// 获得可用的音频播放器
    /// </summary>
    /// <returns></returns>
    private AudioSource GetAvailableSource()
    {
        AudioSource _availableSource = null;

        // Scans from index 0 and stops at the first idle source, so low-index sources are reused
        // first.
        for (int i = 0; i < m_allAudioCount; i++)
        {
            if (!m_audioSources[i].isPlaying)
            {
                _availableSource = m_audioSources[i];
                break;
            }
        }
        if (_availableSource == null)
        {
            Debug.LogError("No audiosource available.");
        }

        return _availableSource;
    }


}
