/*
 * Loads every audio clip listed in the RefMusicList table from Resources into a dictionary keyed
 * by music id, then plays background music and sound effects from that cache through child
 * AudioSource objects. Awake keeps a single instance alive across scenes. init must run before any
 * play call, because GetABaudioClip finds nothing until the asynchronous loads finish. Background
 * music lives on one replaceable source, per-id effects on pooled child objects that a coroutine
 * destroys after their clip ends, and one-shot effects on one shared source. Player preferences
 * decide whether music, effects, the FPS counter and the ping display are on, and team talk
 * overrides both audio switches.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MgrMusic : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so every caller shares this one
    /// object.
    /// </summary>
    public static MgrMusic Instance = null;
    /// <summary>
    /// 资源类型
    /// </summary>
    private enum eResType
    {
        AB, CLIP
    }

    /// <summary>
    /// Clips by music id, filled only by init's load callbacks; Dictionary.Add throws if two table
    /// rows share an id.
    /// </summary>
    private Dictionary<long, AudioClip> clipDic = new Dictionary<long, AudioClip>();
    /// <summary>
    /// Effect objects created by PlayClip, keyed by id so a repeated id reuses its object; entries
    /// leave through PlayClipEndDestroy or SoundStopByID, which also destroy the object.
    /// </summary>
    private Dictionary<long, GameObject> poolList = new Dictionary<long, GameObject>();

    private const int MaxAudioCount = 10;
    private AudioSource BGMAudioSource;
    /// <summary>
    /// Source of the latest PlayClip call, the only one SoundPause acts on.
    /// </summary>
    private AudioSource LastAudioSource;
    private AudioSource ShotAudioSource;
    /// <summary>
    /// Shared by every SoundPlayShot call; it is created at the scene root rather than under this
    /// object, so the next call recreates it if Unity's null check finds it destroyed.
    /// </summary>
    private GameObject Obj_ShotAudioSource;
    /// <summary>
    /// Prefix under a Resources folder; StartLoadObj appends the table's musicName.
    /// </summary>
    private const string ResourcePath = "Audio/";

    //是否开启队伍对话
    [HideInInspector]
    public bool isTeamTalk = false;

    private bool playBGM = true;
    private bool playClip = true;
    /// <summary>
    /// 战斗操作方式
    /// </summary>
    public bool BattleOpType = false;//true为点击移动
    public bool isShowFps;
    public bool isShowPing;
    public const string BattleOpTypeKey = "BattleOpTypeKey";
    public const string IsPlayBGMKey = "IsPlayBGMKey";
    public const string IsPlayClipKey = "IsPlayClipKey";
    public const string IsShowFpsKey = "IsShowFpsKey";
    public const string IsShowPingKey = "IsShowPingKey";
    /// <summary>
    /// After this, clipDic is empty, so every play call logs a warning and plays nothing until init
    /// runs again.
    /// </summary>
    public void InitLogout()
    {
        // Background music is destroyed here; other objects made for playing sounds are only forgotten.
        clipDic.Clear();
        poolList.Clear();
        BGMStop();
        BGMAudioSource = null;
        LastAudioSource = null;
        ShotAudioSource = null;
    }

    /// <summary>
    /// The getter reports false during team talk, but the setter writes playBGM only, so a value
    /// set during team talk takes effect once it ends.
    /// </summary>
    public bool isPlayBGM
    {
        get
        {
            if (isTeamTalk)
            {
                return false;
            }
            return playBGM;
        }

        set
        {
            playBGM = value;
        }
    }

    /// <summary>
    /// Same rule as isPlayBGM, applied to sound effects.
    /// </summary>
    public bool isPlayClip
    {
        get
        {
            if (isTeamTalk)
            {
                return false;
            }
            return playClip;
        }

        set
        {
            playClip = value;
        }
    }

    /// <summary>
    /// A second instance, such as one in a scene loaded later, destroys its own GameObject, so the
    /// first keeps its cache and sources.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(transform.gameObject);
        }
    }
    #region public function
    /// <summary>
    /// Starts one load coroutine per table row; each callback adds its clip, and the one that
    /// brings clipDic's count up to the table's count applies the saved preferences and starts
    /// music id 0. A row whose asset fails to load never calls back, so in that case the
    /// preferences are not applied here and no music starts. BattleOpType is set at once, before
    /// any load completes.
    /// </summary>
    public void init()
    {
        List<RefMusic> reflist = BaseRefDataSingleton<RefMusicList>.Instance.refList;
        for (int i = 0; i < reflist.Count; i++)
        {
            StartCoroutine(StartLoadObj(reflist[i], (musicItem) =>
            {
                clipDic.Add(musicItem.id, musicItem.auidoClip);
                // Example: with 12 rows, only the twelfth successful load passes this check; the
                // count is read again in each callback because loads finish in any order.
                if (clipDic.Count >= reflist.Count)
                {
                    // A missing key reads as 1, so music and effects default to on; any other
                    // stored value turns them off.
                    if (PlayerPrefs.GetInt(IsPlayBGMKey, 1) != 1)
                    {
                        isPlayBGM = false;
                    }
                    else
                    {
                        isPlayBGM = true;
                        Instance.BGMPlay(0);
                    }

                    //影响效果
                    if (PlayerPrefs.GetInt(IsPlayClipKey, 1) != 1)
                    {
                        isPlayClip = false;
                    }
                    else
                    {
                        isPlayClip = true;
                    }
                    // GetInt returns the given default only when the key is absent, so this
                    // detects a key never stored and writes the FPS display as off; the next check
                    // then reads that stored 0.
                    if (PlayerPrefs.GetInt(IsShowFpsKey, 888) == 888)
                    {
                        PlayerPrefs.SetInt(IsShowFpsKey, 0);
                        isShowFps = false;
                    }
                    if (PlayerPrefs.GetInt(IsShowFpsKey, 1) != 1)
                    {
                        isShowFps = false;
                    }
                    else
                    {
                        isShowFps = true;
                    }
                    // Same first-run test for ping, but here the stored default is on.
                    if (PlayerPrefs.GetInt(IsShowPingKey, 888) == 888)
                    {
                        PlayerPrefs.SetInt(IsShowPingKey, 1);
                        isShowPing = true;
                    }
                    else if (PlayerPrefs.GetInt(IsShowPingKey, 1) != 1)
                    {
                        isShowPing = false;
                    }
                    else
                    {
                        isShowPing = true;
                    }
                }

            }));
        }

        // A missing key counts as 1, so BattleOpType is true by default.
        if (PlayerPrefs.GetInt(BattleOpTypeKey, 1) == 1)
        {
            BattleOpType = true;
        }
        else
        {
            BattleOpType = false;
        }
    }
    /// <summary>
    /// Rereads the audio switches from PlayerPrefs without starting or stopping any playback;
    /// BGMPlay or BGMStop must be called for the music to follow.
    /// </summary>
    public void ResetIsOn()
    {
        if (PlayerPrefs.GetInt(IsPlayBGMKey, 1) != 1)
        {
            isPlayBGM = false;
        }
        else
        {
            isPlayBGM = true;
        }

        if (PlayerPrefs.GetInt(IsPlayClipKey, 1) != 1)
        {
            isPlayClip = false;
        }
        else
        {
            isPlayClip = true;
        }
    }
    /// <summary>
    /// A missing key or a stored 1 turns the FPS display on; unlike init, nothing is written back.
    /// </summary>
    public void ResetFpsIsOn()
    {
        if (PlayerPrefs.GetInt(IsShowFpsKey, 1) != 1)
        {
            isShowFps = false;
        }
        else
        {
            isShowFps = true;
        }
    }
    public void ResetPingIsOn()
    {
        if (PlayerPrefs.GetInt(IsShowPingKey, 1) != 1)
        {
            isShowPing = false;
        }
        else
        {
            isShowPing = true;
        }
    }

    /// <summary>
    /// Play sound effect
    /// </summary>
    public void SoundPlay(long id, float volume = 1.0f)
    {
        // Effects are dropped rather than queued while disabled or during team talk; an id missing
        // from clipDic logs a warning in GetABaudioClip and plays nothing.
        if (isPlayClip == false)
        {
            return;
        }
        AudioClip audioClip = GetAudioClip(id);
        if (audioClip != null)
        {
            // Passing id makes PlayClip pool the object per id, so replaying the same id restarts
            // one source instead of stacking copies.
            PlayClip(audioClip, volume, id);
        }
    }
    /// <summary>
    /// Stops and destroys the pooled object for id at once; a pending PlayClipEndDestroy for it
    /// then finds the source null and ends.
    /// </summary>
    public void SoundStopByID(long id)
    {
        if(poolList.ContainsKey(id))
        {
            GameObject obj = poolList[id];
            obj.GetComponent<AudioSource>().Stop();
            poolList.Remove(id);
            Destroy(obj);
        }
    }
    /// <summary>
    /// Play sound effect
    /// </summary>
    public void SoundPlayShot(long id, float volume = 1.0f)
    {
        // Unlike SoundPlay, overlapping calls layer on one shared source through PlayOneShot, and
        // no object is pooled or destroyed per id.
        if (isPlayClip == false)
        {
            return;
        }
        AudioClip audioClip = GetAudioClip(id);
        if (audioClip != null)
        {
            PlayClipByShot(audioClip, volume, id);
        }
    }

    /// <summary>
    /// 测试用代码
    /// </summary>
    public void Test(AudioClip _sound)
    {
        AudioClip audioClip = _sound;
        if (audioClip != null)
        {
            PlayClip(audioClip, 1f, 1);
        }
    }

    /// <summary>
    /// 暂停播放最近一个
    /// </summary>
    public void SoundPause(string audioname)
    {
        // Only the source from the latest PlayClip is paused; older pooled effects keep playing.
        if (LastAudioSource != null)
        {
            LastAudioSource.Pause();
        }
    }

    /// <summary>
    /// Searches every active AudioSource in the loaded scenes, not just this object's children, and
    /// pauses the non-looping ones; looping background music keeps playing.
    /// </summary>
    public void SoundAllPause()
    {
        AudioSource[] clipList = GameObject.FindObjectsOfType<AudioSource>();
        if (clipList != null && clipList.Length > 0)
        {
            for (var index = 0; index < clipList.Length; ++index)
            {
                if (!clipList[index].loop)
                {
                    clipList[index].Pause();
                }
            }
        }
    }
    /// <summary>
    /// 暂停指定名称的音效
    /// </summary>
    public void SoundStop(string audioname)
    {
        // transform.Find matches a direct child by name, so audioname must equal a PlayClip object
        // name such as "SoundClip _ 5"; the source is paused, not stopped or destroyed.
        Transform transAudio = this.transform.Find(audioname);
        if (transAudio != null)
        {
            GameObject gameObject = transAudio.gameObject;
            if (gameObject != null)
            {
                AudioSource source = gameObject.GetComponent<AudioSource>();
                if (source != null)
                {
                    source.Pause();
                }
            }
        }
    }



    /// <summary>
    /// Affects only the current music source; the next BGMPlay creates a new source at its own
    /// volume argument.
    /// </summary>
    public void BGMSetVolume(float volume)
    {
        if (BGMAudioSource != null)
        {
            BGMAudioSource.volume = volume;
        }
    }

    /// <summary>
    /// Each call first destroys the current music object through BGMStop, so music is replaced
    /// rather than resumed, and when isPlayBGM is false the call leaves no music playing.
    /// </summary>
    public void BGMPlay(long id, float volume = 1.0f)
    {
        BGMStop();
        if (isPlayBGM == false)
            return;
        if (BGMAudioSource != null)
        {
            if (BGMAudioSource.isPlaying == true)
            {
                return;
            }
        }
        AudioClip audioClip = GetAudioClip(id);
        if (audioClip != null)
        {
            PlayLoopBGMAudioClip(audioClip, volume);
        }
    }
    /// <summary>
    /// 暂停
    /// </summary>
    public void BGMPause()
    {
        if (BGMAudioSource != null)
        {
            BGMAudioSource.Pause();
        }
    }

    /// <summary>
    /// The whole object is destroyed, not just stopped, so BGMPause, BGMReplay and BGMSetVolume
    /// have nothing to act on until the next BGMPlay.
    /// </summary>
    public void BGMStop()
    {
        if (BGMAudioSource != null && BGMAudioSource.gameObject)
        {
            Destroy(BGMAudioSource.gameObject);
            BGMAudioSource = null;
        }
    }

    /// <summary>
    /// Calls Play on the existing source, such as one paused by BGMPause or team talk; after
    /// BGMStop there is none.
    /// </summary>
    public void BGMReplay()
    {
        if (BGMAudioSource != null)
        {
            BGMAudioSource.Play();
        }
    }
    #endregion
    #region private function
    /// <summary>
    /// Only eResType.AB is looked up; CLIP and any other value return null, which every caller
    /// treats as nothing to play.
    /// </summary>
    private AudioClip GetAudioClip(long id, eResType type = eResType.AB)
    {
        AudioClip audioClip = null;
        switch (type)
        {
            case eResType.AB:
                audioClip = GetABaudioClip(id);
                break;
            case eResType.CLIP:
                break;
            default:
                break;
        }
        return audioClip;
    }

    IEnumerator GetAbAudioClip(string aduioname)
    {
        yield return null;
    }

    /// <summary>
    /// 获取AB资源
    /// </summary>
    AudioClip GetABaudioClip(long id)
    {
        // Returns null with a warning for unknown ids and for every id before init's loads finish
        // or after InitLogout.
        if (clipDic.ContainsKey(id))
        {
            return clipDic[id];
        }
        DebugGame.LogWarning("music资源文件没有找到 -----  "+id);
        return null;
    }
    #endregion
    #region play audio clip

    /// <summary>
    /// Holds the latest music object created by PlayBGMAudioClip; PlayClip declares its own local
    /// obj.
    /// </summary>
    GameObject obj = null;
    /// <summary>
    /// Creates a new child under this persistent object on each call and records its source as
    /// BGMAudioSource; callers rely on BGMStop having removed the previous one.
    /// </summary>
    private void PlayBGMAudioClip(AudioClip audioClip, float volume = 1.0f, bool isloop = false, string name = null)
    {
        if (audioClip == null)
        {
            return;
        }
        obj = new GameObject(name);
        obj.transform.parent = transform;
        AudioSource source = obj.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume;
        source.loop = true;
        source.pitch = 1;
        source.Play();
        BGMAudioSource = source;
    }

    private void PlayOnceBGMAudioClip(AudioClip audioClip, float volume = 1.0f, string name = null)
    {
        PlayBGMAudioClip(audioClip, volume, false, name == null ? "BGMSound" : name);
    }

    private void PlayLoopBGMAudioClip(AudioClip audioClip, float volume = 1.0f, string name = null)
    {
        PlayBGMAudioClip(audioClip, volume, true, name == null ? "LoopSound" : name);
    }



    /// <summary>
    /// An id already in poolList replays its existing source, keeping the clip and volume it was
    /// created with; a new id gets a child named "SoundClip _ " plus the id, which SoundStop can
    /// find. Each call starts its own cleanup coroutine, so rapid repeats leave several waiting on
    /// the same object.
    /// </summary>
    private void PlayClip(AudioClip audioClip, float volume, long id, float delayTime = 0.0f)
    {
        if (audioClip == null)
        {
            return;
        }
        AudioSource source;
        GameObject obj;
        if (poolList.ContainsKey(id))
        {
            obj = poolList[id];
            source = poolList[id].GetComponent<AudioSource>();
        }
        else
        {
            obj = new GameObject("SoundClip _ " + id);
            obj.transform.parent = transform;
            source = obj.AddComponent<AudioSource>();
            poolList.Add(id, obj);
            source.pitch = 1;
            source.volume = volume;
            source.clip = audioClip;
        }
        source.Play();
        StartCoroutine(PlayClipEndDestroy(audioClip, obj, source, id));
        LastAudioSource = source;
    }

    private void PlayClipByShot(AudioClip audioClip, float volume, long id, float delayTime = 0.0f)
    {
        if (audioClip == null)
        {
            return;
        }
        if (Obj_ShotAudioSource == null)
        {
            Obj_ShotAudioSource = new GameObject("SoundClip Shot");
            ShotAudioSource = Obj_ShotAudioSource.AddComponent<AudioSource>();
        }
        ShotAudioSource.pitch = 1;
        ShotAudioSource.volume = volume;
        ShotAudioSource.clip = audioClip;
        ShotAudioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Waits the clip length times Time.timeScale plus one second, and WaitForSeconds itself runs
    /// on scaled time. Example: a 2 s clip at timeScale 1 waits 3 s. If the source is still
    /// playing, as after a replay, a fresh coroutine repeats the wait; otherwise the id leaves
    /// poolList and the object is destroyed.
    /// </summary>
    IEnumerator PlayClipEndDestroy(AudioClip audioclip, GameObject soundobj, AudioSource source, long id)
    {
        if (soundobj == null || audioclip == null)
        {
            yield break;
        }
        yield return new WaitForSeconds(audioclip.length * Time.timeScale + 1f);
        // Unity's null check is true once SoundStopByID has destroyed the object.
        if (source == null)
        {
            yield break;
        }
        if (source.isPlaying)
        {
            StartCoroutine(PlayClipEndDestroy(audioclip, soundobj, source, id));
            yield return null;
        }
        else
        {
            poolList.Remove(id);
            Destroy(soundobj);
        }
    }

    IEnumerator PlayClipEnd(AudioClip audioclip, long id)
    {
        if (audioclip != null)
        {
            yield return new WaitForSeconds(audioclip.length * Time.timeScale);
        }
    }
    /// <summary>
    /// 加载音频文件
    /// </summary>
    public IEnumerator StartLoadObj(RefMusic refMusic, Action<MusicItem> _callback)
    {
        // Resources.LoadAsync searches every Resources folder for ResourcePath plus musicName;
        // yielding the request resumes this coroutine after the load finishes.
        ResourceRequest resouceRequest = Resources.LoadAsync(ResourcePath + refMusic.musicName, typeof(AudioClip));
        yield return resouceRequest;
        // A missing asset only logs, so the callback is skipped and init's completion count is
        // never reached.
        if (resouceRequest.asset != null)
        {
            AudioClip audio = resouceRequest.asset as AudioClip;
            MusicItem musicItem = new MusicItem();
            musicItem.id = refMusic.musicId;
            musicItem.auidoClip = audio;
            _callback(musicItem);
        }
        else
        {
            DebugGame.LogWarning(ResourcePath + refMusic.musicName + " 没有obj预制  ");
        }
        yield return null;
    }

    /// <summary>
    /// Setting the flag makes both audio getters read false; the music is paused rather than
    /// destroyed.
    /// </summary>
    public void OpenMicPhoneTeamTalk()
    {
        isTeamTalk = true;
        BGMPause();
    }

    /// <summary>
    /// BGMPlay destroys the paused source and starts clip id 4 from the beginning, provided music
    /// is enabled.
    /// </summary>
    public void CloseMicPhoneTeamTalk()
    {
        isTeamTalk = false;
        BGMPlay(4);
    }
    #endregion
}

/// <summary>
/// Carries one loaded clip and its music id from StartLoadObj to init's callback.
/// </summary>
public class MusicItem
{
    public long id;
    public AudioClip auidoClip;
}
