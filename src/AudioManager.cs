/*
 * Plays background music and sound effects for the whole game through one persistent instance
 * reached by the static Instance. Music uses the AudioSource found on this object. Plain effects
 * use a second AudioSource added in Start. Positional effects use AudioSources from an object
 * pool, which go back to the pool after playing. Start creates that second source and the pool, so
 * the PlayAudioClip overloads need Start to have run. bgmVolume comes from the "set_volume"
 * setting, while seVolume is switched between 0 and 1 by the on/off status and is applied to each
 * effect when it plays.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class AudioManager : MonoBehaviour
{
    public AudioSource asource;
    /// <summary>
    /// Set in Awake, so other objects can use it in their Start methods; if more than one instance
    /// wakes, the last one replaces it.
    /// </summary>
    public static AudioManager Instance = null;
    /// <summary>
    /// Remembered music volume, which AudioOpen writes back to the music source after AudioClose
    /// has set that source to 0.
    /// </summary>
    float bgmVolume = 1;
    float seVolume = 1;
    public int MaxSourceCount;
    public int MinSourceCount;
    /// <summary>
    /// Clips loaded by path, keyed by the exact path string, so each path goes through AssetManager
    /// only once.
    /// </summary>
    Dictionary<string, AudioClip> audioCache = new Dictionary<string, AudioClip>();
    public static bool audioStauts=true;

    HObjectPool<AudioSource> pool;
    AudioSource soundEffectSource;



    void Awake()
    {

        asource = GetComponent<AudioSource>();
        Instance = this;
    }

    /// <summary>
    /// 设置声音
    /// </summary>
    /// <param name="volume">Volume.</param>
    public void SetAudioVolume(float volume)
    {
        bgmVolume = volume;
        asource.volume = volume;
    }
    /// <summary>
    /// 设置声音开关
    /// </summary>
    /// <param name="status">Status.</param>
    public void SetAudioStatus(bool status)
    {
        audioStauts = status;
        if (!status)
        {
            AudioClose();
        }
        else
        {
            AudioOpen();
        }
        // Stores the switch as the bool's string under "audio_set", then reads the stored volume
        // again; an empty setting gives 0.3 and "0.5" gives 0.5.
        ChartManager.Instance.PutAndSaveSetingValue("audio_set", status.ToString());
        string value = ChartManager.Instance.GetSetingValue("set_volume");
        float volume = value == "" ? 0.3f : float.Parse(value);
        bgmVolume = volume;

        Debug.Log(status);
    }

    /// <summary>
    /// 关闭声音
    /// </summary>
    public void AudioClose()
    {


        asource.volume = 0;
        seVolume = 0;
    }

    public void AudioOpen()
    {

        asource.volume = bgmVolume;
        seVolume = 1;
    }

    void Start()
    {
        // Effects get their own component, so a one-shot effect never replaces the music clip set
        // on asource.
        soundEffectSource = gameObject.AddComponent<AudioSource>();
        pool = BerryObjectPool.CreateObjectPool<AudioSource>("myaudiopool");
        // The pool callbacks deactivate a source's GameObject when it is recycled and reactivate
        // it when it is taken out again.
        pool.SetOnRecycleEvent(OnRecely);
        pool.SetOnGetEvent(OnGet);
        // Kept across scene loads, so the music source, pool and clip cache outlive a level
        // change.
        DontDestroyOnLoad(gameObject);

        string value = ChartManager.Instance.GetSetingValue("set_volume");
        float volume = value == "" ? 0.3f : float.Parse(value);
        bgmVolume = volume;


    }

    void OnRecely(AudioSource source)
    {
        source.gameObject.SetActive(false);
    }

    void OnGet(AudioSource source)
    {
        source.gameObject.SetActive(true);
    }

    void InitAudioSource()
    {
    }
    /// <summary>
    /// play sound effect
    /// </summary>
    /// <param name="clip"></param>
    public void PlayAudioClip(AudioClip clip)
    {
        soundEffectSource.PlayOneShot(clip, seVolume);
    }

    /// <summary>
    /// play sound effect by path
    /// </summary>
    /// <param name="clipPath"></param>
    public void PlayAudioClip(string clipPath)
    {
       

        // A cached path plays at once; otherwise the clip is loaded, played and then cached.
        if (audioCache.ContainsKey(clipPath))
        {
            PlayAudioClip(audioCache[clipPath]);
            return;
        }
        AudioClip clip = AssetManager.Instance.LoadAudioClip(clipPath, "");
        PlayAudioClip(clip);
        audioCache.Add(clipPath, clip);
    }
    /// <summary>
    /// play sound with position
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="audioPos"></param>
    public void PlayAudioClip(AudioClip clip, Vector3 audioPos)
    {

        AudioSource source=null;

      // Reuses an idle pooled source when there is one; otherwise a new GameObject is made, and it
      // enters the pool only when it is recycled.
      if( pool.HasNext())
        {
            source = pool.GetObject();
        }
        else
        {
            source = new GameObject("AudioSource").AddComponent<AudioSource>();
        }

        source.gameObject.transform.position = audioPos;


        source.PlayOneShot(clip, seVolume);

        //attribute audiosource

        source.dopplerLevel = 0;
        // Doppler shift is off, panning is fully 3D (spatialBlend 1), and the attenuation range is
        // short, from 1 to 1.7 units.
        source.minDistance = 1;
        source.maxDistance = 1.7f;
        source.spatialBlend = 1; //0 2D,1 3D


        RecycleAudio(source);
    }

    /// <summary>
    /// change music
    /// </summary>
    /// <param name="bgm"></param>
    public void ChangeBgm(string bgm)
    {
        // Loads the clip on every call, since the cache serves only effects, and restarts asource
        // with it; asource's volume is left unchanged.
        AudioClip clip = AssetManager.Instance.LoadAudioClip(bgm, "");

        asource.clip = clip;
        asource.Play();


    }

    void RecycleAudio(AudioSource source)
    {
        // Hands HTimer.InTiming an empty step, a condition that reads source.isPlaying and a final
        // callback that recycles the source into the pool.
        StartCoroutine(HTimer.InTiming(()=> { }, () => { return source.isPlaying; }, () => { pool.RecycleObject(source); } ));
    }

    public void ClearPool()
    {
        pool.ClearPool();
    }

    void Update()
    {

    }

    private void OnDestroy()
    {
        // Clears the pool when the manager is destroyed.
        ClearPool();
    }
}
