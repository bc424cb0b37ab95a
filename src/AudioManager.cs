/*
 * Plays background music and sound effects from clips loaded on demand out of Resources. Two
 * looping sources take turns for music: CurrentAudioSource is the one in use and SubAudioSource is
 * the other, so a crossfade can fade one out while the other fades in. A third, non-looping source
 * plays effects as one-shots. Clips are cached by name in one dictionary the first time they are
 * requested or preloaded. Fades run as coroutines whose references are kept in fields, and both
 * the already-playing check and the stop helpers read those fields.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The volume music is played or faded up to; changing it does not alter a track that is
    /// already playing.
    /// </summary>
    [Range(0f, 1f)]
    public float TargetVolume = 1f;
    
    /// <summary>
    /// The length of both fade-in and fade-out in seconds; NonSerialized keeps it out of the
    /// Inspector, so it stays 1 unless code sets it.
    /// </summary>
    [NonSerialized]
    public float TimeToFade = 1f;
    // 0 = Noクロスフェード
    // 1 = クロスフェード
    // 0.5 = フェードの半分からクロスフェード開始
    [Range(0f, 1f)]
    public float CrossFadeRatio = 1f;

    private static AudioManager instance;
    /// <summary>
    /// Lazily creates a GameObject carrying the manager and keeps it across scene loads. Awake runs
    /// inside AddComponent, so the sources and the dictionary exist before the instance is
    /// returned.
    /// </summary>
    public static AudioManager Instance {
        get {
            if (instance == null) {
                instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                DontDestroyOnLoad(instance.gameObject);
                if (instance == null) {
                    Debug.LogError(typeof(AudioManager) + "is nothing");
                }
            }
            return instance;
        }
    }

    public bool DebugMode;
    public bool MuteMode;

    [NonSerialized]
    public AudioSource CurrentAudioSource;
    [NonSerialized]
    public AudioSource SeAudioSource;
    
    /// <summary>
    /// 現在使用中以外のaudioSourceを返します
    /// </summary>
    public AudioSource SubAudioSource {
        // Returns the first of the two music sources that is not current. When CurrentAudioSource
        // is null, that is the first source in the list; the SE source is never returned.
        get {
            if (AudioSources == null) return null;
            foreach (AudioSource audio in AudioSources) {
                if (audio != CurrentAudioSource) {
                    return audio;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Holds exactly the two looping music sources created in Awake.
    /// </summary>
    private List<AudioSource> AudioSources;

    /// <summary>
    /// Maps each requested name to its loaded clip, for BGM and SE alike.
    /// </summary>
    private Dictionary<string, AudioClip> AudioClipDict;

    #region MonoBehavior methods

    public void Awake()
    {
        // The music sources start silent and looping; PlayBgm sets their volume directly and
        // fadeIn raises it.
        AudioSources = new List<AudioSource>();
        AudioSources.Add(gameObject.AddComponent<AudioSource>());
        AudioSources.Add(gameObject.AddComponent<AudioSource>());

        // AudioSourceの初期化
        foreach (AudioSource audio in AudioSources) {
            audio.playOnAwake = false;
            audio.volume = 0;
            audio.loop = true;
        }

        // Effects get their own non-looping source, so a one-shot never interrupts the music.
        SeAudioSource = gameObject.AddComponent<AudioSource>();
        SeAudioSource.playOnAwake = false;
        SeAudioSource.volume = 1;
        SeAudioSource.loop = false;

        AudioClipDict = new Dictionary<string, AudioClip>();

        // AudioListenerがアクティブになっていなかったら付与する
        if(FindObjectsOfType(typeof(AudioListener)).All( o => !((AudioListener)o).enabled)  )
        {
            // Enumerable.All is true on an empty sequence, so a listener is also added when the
            // scene has none at all.
            this.gameObject.AddComponent<AudioListener>();
        }
    }

    // DebugModeだったらデバッグ用のUIを表示(接続AudioClip再生、Crossfade調整)
    public void OnGUI()
    {
        if (DebugMode) 
        {
            if (AudioClipDict.Count == 0) 
            {
                GUI.Box(new Rect(10, 10, 200, 50), "BGM Manager(Debug Mode)");
                GUI.Label(new Rect(10, 35, 80, 20), "Audio clips not found.");
            }
            else
            {
                // Height grows by 25 per cached clip to fit one row per clip plus the two stop
                // buttons below them.
                GUI.Box(new Rect(10, 10, 200, 150 + AudioClipDict.Count * 25), "BGM Manager(Debug Mode)");
                
                int i = 0;
                GUI.Label(new Rect(20, 30 + (i++) * 20, 180, 20), "Target Volume : " + TargetVolume.ToString("0.00"));
                GUI.Label(new Rect(20, 30 + (i++) * 20, 180, 20), "Time to Fade : " + TimeToFade.ToString("0.00"));
                GUI.Label(new Rect(20, 30 + (i++) * 20, 180, 20), "Crossfade Ratio : " + CrossFadeRatio.ToString("0.00"));
                
                i = 0;
                foreach(string clipName in AudioClipDict.Keys)
                {
                    // Marks the clip assigned to the current source with X; after a fade-out its
                    // clip is null, so nothing is marked.
                    bool isPlayed = CurrentAudioSource != null && CurrentAudioSource.clip == AudioClipDict[clipName];
                    if (GUI.Button(new Rect(20, 100 + (i) * 25, 40, 20),"Play"))
                    {
                        PlayBgm(clipName);
                    }
                    string prefix = string.Format("[{0}] {1}", isPlayed ? "X" : "_", clipName);
                    GUI.Label(new Rect(70, 100 + (i) * 25, 1000, 20), prefix );
                    
                    i++;
                }

                if (GUI.Button(new Rect(20, 100 + (i++) * 25, 180, 20), "Stop"))
                {
                    StopBgm();
                }

                if (GUI.Button(new Rect(20, 100 + (i++) * 25, 180, 20), "Stop Immediately"))
                {
                    StopBgmImmediately(); 
                }
            }
        }
    }
    
    #endregion

    #region Public methods
    /// <summary>
    /// Switches music at once to the named clip at TargetVolume, with no fading.
    /// </summary>
    public void PlayBgm(string bgmName) {
        if (MuteMode) {
            return;
        }
        if (!isExistBgm(bgmName)) { //ファイルが見つからない	
            Debug.LogError(string.Format("BGM名[{0}]が見つかりません。",bgmName));
            return;
        }
        // Asking for the clip already on the current source does not restart it, unless StopBgm is
        // fading it out (a fade-out with no fade-in).
        if (CurrentAudioSource != null && CurrentAudioSource.clip == AudioClipDict[bgmName] && (fadeOutCoroutine == null || fadeInCoroutine != null)) { //すでに再生中  
            return;
        }

        // Stops any running fade coroutine before the sources are reset, so no fade keeps changing
        // their volume after the switch.
        stopFadeOut();
        stopFadeIn();

        StopBgmImmediately();

        // After StopBgmImmediately, CurrentAudioSource is null, so SubAudioSource gives the first
        // source in the list.
        CurrentAudioSource = SubAudioSource;
        CurrentAudioSource.clip = AudioClipDict[bgmName];
        CurrentAudioSource.volume = TargetVolume;

        CurrentAudioSource.Play();
    }

    /// <summary>
    /// Fades the current track out and the named one in on the other source.
    /// </summary>
    public void PlayBgmCrossFade(string bgmName) {
        if (MuteMode) {
            return;
        }
        if (!isExistBgm(bgmName)) { //ファイルが見つからない	
            Debug.LogError(string.Format("BGM名[{0}]が見つかりません。",bgmName));
            return;
        }
        if (CurrentAudioSource != null && CurrentAudioSource.clip == AudioClipDict[bgmName] && (fadeOutCoroutine == null || fadeInCoroutine != null)) { // すでに再生中
            return;
        }

        stopFadeOut();
        stopFadeIn();

        StopBgm();
        
        // With TimeToFade 1 and CrossFadeRatio 0.5, delay is 0.5 s: the new track starts halfway
        // through the old fade-out. With ratio 0 it waits the full second.
        float delay = TimeToFade * (1 - CrossFadeRatio);
        CurrentAudioSource = SubAudioSource;
        CurrentAudioSource.clip = AudioClipDict[bgmName];
        // The new source fades up from whatever volume it was left at; a source whose fade-out
        // finished is at 0.
        fadeInCoroutine = fadeIn(CurrentAudioSource, TimeToFade, CurrentAudioSource.volume, TargetVolume, delay);
        StartCoroutine(fadeInCoroutine);
    }
    
    /// <summary>
    /// Fades the current source to 0 over TimeToFade; fadeOut then stops it and clears its clip.
    /// </summary>
    public void StopBgm()
    {
        if (CurrentAudioSource != null)
        {
            fadeOutCoroutine = fadeOut(CurrentAudioSource, TimeToFade, CurrentAudioSource.volume, 0);
            StartCoroutine(fadeOutCoroutine);
        }
    }

    /// <summary>
    /// Stops both music sources and leaves no current source. It only clears the fade references;
    /// callers that need running fades halted call stopFadeIn and stopFadeOut first.
    /// </summary>
    public void StopBgmImmediately()
    {
        fadeInCoroutine = null;
        fadeOutCoroutine = null;
        // すべてのAudioSourceを停止
        foreach (AudioSource audio in AudioSources)
        {
            audio.Stop();
        }
        CurrentAudioSource = null;
    }

    /// <summary>
    /// Non-null while a fade-in is running; the stop helpers pass this same reference to
    /// StopCoroutine.
    /// </summary>
    private IEnumerator fadeInCoroutine;
    /// <summary>
    /// Waits the delay, starts playback, then lerps the volume each frame. For example, 0.25 s into
    /// a 1 s fade from 0 to 1, the rate is 0.25 and the volume is 0.25.
    /// </summary>
    private IEnumerator fadeIn(AudioSource bgm, float timeToFade, float fromVolume, float toVolume, float delay) {
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
        var startTime = Time.time;
        bgm.Play();
        
        while (true) {
            var spentTime = Time.time - startTime;
            if (spentTime > timeToFade) {
                bgm.volume = toVolume;
                fadeInCoroutine = null;
                break;
            }

            var rate = spentTime / timeToFade;
            var vol = Mathf.Lerp(fromVolume, toVolume, rate);
            bgm.volume = vol;
            yield return null;
        }        
    }
    
    private IEnumerator fadeOutCoroutine;
    /// <summary>
    /// Lerps the volume down each frame; once timeToFade has passed it sets the final volume and
    /// stops the source.
    /// </summary>
    private IEnumerator fadeOut(AudioSource bgm, float timeToFade, float fromVolume, float toVolume) {
        var startTime = Time.time;
        
        while (true) {
            var spentTime = Time.time - startTime;
            if (spentTime > timeToFade) {
                bgm.volume = toVolume;
                bgm.Stop();
                // Clearing the clip keeps the already-playing check in PlayBgm from matching a
                // track that has faded out.
                bgm.clip = null;
                fadeOutCoroutine = null;
                break;
            }
            
            var rate = spentTime / timeToFade;
            var vol = Mathf.Lerp(fromVolume, toVolume, rate);
            bgm.volume = vol;
            yield return null;
        }
    }


    /// <summary>
    /// Safe to call when no fade-in is running; it always leaves the field null.
    /// </summary>
    void stopFadeIn()
    {
        if (fadeInCoroutine != null)
        {
            StopCoroutine(fadeInCoroutine);        
        }
        fadeInCoroutine = null;
    }

    void stopFadeOut()
    {
        if (fadeOutCoroutine != null)
        {
            StopCoroutine(fadeOutCoroutine);                
        }
        fadeOutCoroutine = null;
    }


    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="seName">SE名</param>
    public void PlaySe(string seName, float pitch = 1f, float volume = 1f) {
        if (MuteMode) {
            return;
        }
        if (!isExistSe(seName)) {//ファイルが見つからない
            Debug.LogError(string.Format("SE名[{0}]が見つかりません。",seName));
            return;
        }

        // The pitch is stored on the single SE source, so it also applies to any one-shot still
        // sounding there.
        SeAudioSource.pitch = pitch;
        SeAudioSource.PlayOneShot(AudioClipDict[seName], volume);
    }

    /// <summary>
    /// Returns true when the name is already cached or loads from Audio/BGM. On success the clip is
    /// cached; a failed load caches nothing, so it is tried again on the next call.
    /// </summary>
    bool isExistBgm(string fileName) {
        if (AudioClipDict.ContainsKey(fileName)) {
            return true;
        }
        // BGM and SE share one dictionary keyed by the requested name, so a name loaded from either
        // folder is found by both lookups.
        var audioClip = Resources.Load<AudioClip>("Audio/BGM/" + fileName);
        if (audioClip != null) {
            AudioClipDict.Add(fileName, audioClip);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same lookup as isExistBgm, but it loads from Audio/SE.
    /// </summary>
    bool isExistSe(string fileName) {
        if (AudioClipDict.ContainsKey(fileName)) {
            return true;
        }
        var audioClip = Resources.Load<AudioClip>("Audio/SE/" + fileName);
        if (audioClip != null) {
            AudioClipDict.Add(fileName, audioClip);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Preloads a clip into the cache and ignores the result, so a later play avoids the
    /// Resources.Load call.
    /// </summary>
    public void LoadBgm(string fileName) {
        isExistBgm(fileName);
    }

    public void LoadSe(string fileName) {
        isExistSe(fileName);
    }
    #endregion
}
