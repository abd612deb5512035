/*
 * Plays music and sound effects from one persistent object: the lazily made Instance holds an
 * AudioListener, a BGM source and an effect source, and every clip comes through a cache keyed by
 * name. Pausing stores a BGM's play position by key so ResumeBgm can restart it there.
 * m_bBgmEndNotified links play, stop, pause and Update: only after PlayBgm clears it can Update
 * fire OnTimeEndPlayingBGM, and then only once.
 */
using System;
using System.Collections.Generic;
using NativeService;
using UnityEngine;

/// <summary>
/// 배경음(BGM)과 효과음 재생. 씬이 바뀌어도 남는 객체 하나가 AudioListener와 BGM/효과음 AudioSource를 가진다.
/// 소리는 Resources의 "Sound/{키}" 클립이다. 반복하지 않는 BGM이 끝나면 OnTimeEndPlayingBGM을 부른다.
/// </summary>
public class SoundController : MonoBehaviour
{
    private static SoundController s_instance;

    /// <summary>
    /// Caches every lookup, a null result for a missing clip included, so a missing key is loaded
    /// once and not retried.
    /// </summary>
    private readonly Dictionary<string, AudioClip> m_dicClip = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Paused BGM key to the position in seconds where it was paused.
    /// </summary>
    private readonly Dictionary<string, float> m_dicPausedBgm = new Dictionary<string, float>();
    private AudioSource m_bgmSource;
    private AudioSource m_sfxSource;
    /// <summary>
    /// True means no end notice is due; it starts true so Update stays quiet before the first
    /// PlayBgm.
    /// </summary>
    private bool m_bBgmEndNotified = true;

    /// <summary>
    /// 반복하지 않는 BGM이 끝났을 때 한 번 불린다.
    /// </summary>
    public Action OnTimeEndPlayingBGM;

    public static SoundController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = NSUtil.CreateComponent<SoundController>();
                DontDestroyOnLoad(s_instance.gameObject);
            }
            return s_instance;
        }
    }

    public bool Initialized { get; private set; }

    public AudioListener AudioListener { get; private set; }

    public string PlayingBGMKey { get; private set; }

    public void Initialize()
    {
        AudioListener = gameObject.AddComponent<AudioListener>();
        m_bgmSource = gameObject.AddComponent<AudioSource>();
        m_sfxSource = gameObject.AddComponent<AudioSource>();
        Initialized = true;
    }

    private AudioClip GetClip(string sKey)
    {
        AudioClip clip;
        if (!m_dicClip.TryGetValue(sKey, out clip))
        {
            clip = Resources.Load<AudioClip>("Sound/" + sKey);
            m_dicClip[sKey] = clip;
        }
        return clip;
    }

    public void PreloadBgm(string sKey)
    {
        GetClip(sKey);
    }

    public void PlayBgm(string sKey, bool bLoop)
    {
        if (!Initialized)
            Initialize();

        // A fresh play drops any saved pause position for this key.
        m_dicPausedBgm.Remove(sKey);
        m_bgmSource.clip = GetClip(sKey);
        m_bgmSource.loop = bLoop;
        m_bgmSource.time = 0f;
        m_bgmSource.Play();
        PlayingBGMKey = sKey;
        // Arms the end notice for a non-looping track.
        m_bBgmEndNotified = false;
    }

    /// <summary>
    /// 재생 중인 BGM을 멈춘다. bClearPaused면 일시정지해 둔 BGM들도 잊는다.
    /// </summary>
    public void StopBgm(bool bClearPaused)
    {
        if (bClearPaused)
            m_dicPausedBgm.Clear();

        if (m_bgmSource != null)
            m_bgmSource.Stop();
        PlayingBGMKey = null;
        // Marks the stop as handled so Update doesn't report a manual stop as the track ending.
        m_bBgmEndNotified = true;
    }

    public void PauseBgm(string sKey)
    {
        if (sKey == null || sKey != PlayingBGMKey || m_bgmSource == null)
            return;

        // Only the key that is playing can be paused; its position, for example 42.5 s, is saved
        // under that key.
        m_dicPausedBgm[sKey] = m_bgmSource.time;
        m_bgmSource.Pause();
        PlayingBGMKey = null;
        // A paused source isn't playing, so the flag keeps Update from treating the pause as the
        // end.
        m_bBgmEndNotified = true;
    }

    public bool ContainsPausedBgm(string sKey)
    {
        return m_dicPausedBgm.ContainsKey(sKey);
    }

    public void ResumeBgm(string sKey)
    {
        float fTime;
        if (!m_dicPausedBgm.TryGetValue(sKey, out fTime))
            return;

        // Keeps whatever loop flag the source last had.
        bool bLoop = m_bgmSource.loop;
        PlayBgm(sKey, bLoop);
        // Set after PlayBgm because PlayBgm rewinds to 0; a track paused at 42.5 s resumes at 42.5
        // s.
        m_bgmSource.time = fTime;
    }

    public void MuteBgm(bool bMute)
    {
        if (m_bgmSource != null)
            m_bgmSource.mute = bMute;
    }

    public void ClearBgmEvents()
    {
        OnTimeEndPlayingBGM = null;
    }

    public float GetAudioClipLength(string sKey)
    {
        AudioClip clip = GetClip(sKey);
        // A missing clip yields 0 rather than failing.
        return clip == null ? 0f : clip.length;
    }

    public void PlayGUISound(string sKey)
    {
        PlayPlayerSound(sKey, 1f);
    }

    public void PlayPlayerSound(string sKey, float fVolume)
    {
        AudioClip clip = GetClip(sKey);
        // PlayOneShot lets effects overlap on the one source without replacing its clip.
        if (clip != null && m_sfxSource != null)
            m_sfxSource.PlayOneShot(clip, fVolume);
    }

    public void PlayPlayerSoundFalloff(string sKey, Vector3 position)
    {
        PlayMonsterSoundFalloff(sKey, position, 1f);
    }

    /// <summary>
    /// 위치에서 재생해 거리에 따라 작아지는 효과음.
    /// </summary>
    public void PlayMonsterSoundFalloff(string sKey, Vector3 position, float fVolume)
    {
        AudioClip clip = GetClip(sKey);
        if (clip != null)
            AudioSource.PlayClipAtPoint(clip, position, fVolume);
    }

    private void Update()
    {
        // 길이가 있는 클립을 반복 없이 다 재생했으면 끝을 한 번 알린다.
        if (m_bBgmEndNotified || m_bgmSource == null || m_bgmSource.loop || m_bgmSource.isPlaying)
            return;
        // A missing or zero-length clip never counts as finished.
        if (m_bgmSource.clip == null || m_bgmSource.clip.length <= 0f)
            return;

        // Flag and key are cleared before the callback, so a PlayBgm inside the handler keeps the
        // state it sets.
        m_bBgmEndNotified = true;
        PlayingBGMKey = null;
        if (OnTimeEndPlayingBGM != null)
            OnTimeEndPlayingBGM();
    }
}
