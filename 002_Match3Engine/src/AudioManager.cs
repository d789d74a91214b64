/*
 * Keeps music and sound flags persisted in PlayerPrefs and mutes or enables four AudioSources to
 * match. It plays one-shot UI and scene clips from AudioContainer assets in the "audio" bundle and
 * picks music per scene from SceneLoader events. Turning sound on or off also starts or stops the
 * ambient controller, which in turn asks this class to fade game music while rain plays. Start
 * must run after SceneLoader exists, since it subscribes to its events.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoSingleton<AudioManager>
{
    private const string UI_AUDIO_CONTAINER = "UiAudioContainer";
    
    private const string UI_BUTTON = "ui_button";
    private const string UI_CLICK = "ui_click";
    private const string UI_WINDOW_CLOSE = "ui_window_close";
    private const string UI_WINDOW_OUT = "ui_window_out";
    private const string UI_WINDOW_IN = "ui_window_in";

    private const string APPEAR_OBJECTS = "appear_objects";
    private const string APPEAR_ROADS = "appear_roads";
    private const string APPEAR_PLANTS = "appear_plants";
    
    public AudioSource gameMusic;
    public AudioSource uiAudioSource;
    public AudioSource sceneAudioSource;
    public AudioSource loadingAudioSource;

    public AmbientSoundPlayerController ambientPlayers;

    private bool m_musicOn;
    private bool m_soundOn;

    private bool m_scene = true;

    private AudioContainer uiAudioContainer;

    /// <summary>
    /// Containers cached by name after their first successful load.
    /// </summary>
    private Dictionary<string, AudioContainer> audioContainers = new Dictionary<string, AudioContainer>();
    
    private void Start()
    {
        SceneLoader.Instance.OnSceneStartChanged += SceneManager_activeSceneStartChanged;
        SceneLoader.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
        UpdateAll();
    }

    public void UpdateAll()
    { 
        // GetInt returns 0 for a missing key, so music and sound default to on.
        SwitchMusic(PlayerPrefs.GetInt("PlayerPrefs.MuteMusic") == 0, false);
        // Called again here because SwitchMusic skips the update when the stored value matches the
        // initial false, as when music is muted.
        UpdateGameMusicPlayers();

        SwitchSound(PlayerPrefs.GetInt("PlayerPrefs.MuteSound") == 0, false);
        UpdateUISource();
        UpdateSoundSources();
    }
    
    public void PlayDefaultUISound(AudioClipType clipType)
    {
        // Enum values with no case keep the empty name, and PlayUISound then plays nothing.
        var clipName = string.Empty;
        switch (clipType)
        {
            case AudioClipType.None:
                return;            
            case AudioClipType.DefaultButton:
                clipName = UI_BUTTON;
                break;
            case AudioClipType.DefaultClick:
                clipName = UI_CLICK;
                break;
            case AudioClipType.DefaultCloseButton:
                clipName = UI_WINDOW_CLOSE;
                break;
            case AudioClipType.DefaultWindowClose:
                clipName = UI_WINDOW_OUT;
                break;
            case AudioClipType.DefaultWindowOpen:
                clipName = UI_WINDOW_IN;
                break;
            case AudioClipType.AppearObject:
                clipName = APPEAR_OBJECTS;
                break;
            case AudioClipType.AppearRoads:
                clipName = APPEAR_ROADS;
                break;
            case AudioClipType.ApprearPlants:
                clipName = APPEAR_PLANTS;
                break;
        }

        PlayUISound(clipName);
    }

    public void PlayDefaultUISound(string clipName)
    {
        PlayUISound(clipName);
    }
    
    public void PlayUISound(string clipName)
    {
        // Without a cached container, nothing plays until the "audio" bundle is loaded; after the
        // first load the bundle is not checked again.
        if (!uiAudioContainer && !AssetBundlesLoader.Instance.IsAssetBundleLoaded("audio"))
        {
            return;
        }

        if (!uiAudioContainer)
        {
            uiAudioContainer = AssetBundlesLoader.Instance.GetBundleAssetByName<AudioContainer>("audio", UI_AUDIO_CONTAINER, true);
        }

        if(!string.IsNullOrEmpty(clipName))  
        {
            var data = uiAudioContainer.GetAudioData(clipName);
            PlayUISound(data.clip, data.volumeScale);
        }
    }
    
    public void PlaySceneSound(string audioContainerName, string clipName)
    {
        if (!AssetBundlesLoader.Instance.IsAssetBundleLoaded("audio"))
        {
            return;
        }
        
        if(string.IsNullOrEmpty(audioContainerName) || string.IsNullOrEmpty(clipName)) 
        {
            return;
        }
        
        AudioContainer obj;
        // A name that is not found is not cached, so it is looked up again on every call.
        if (!audioContainers.TryGetValue(audioContainerName, out obj))
        {
            obj = AssetBundlesLoader.Instance.GetBundleAssetByName<AudioContainer>("audio", audioContainerName, true);

            if (obj)
            {
                audioContainers.Add(audioContainerName, obj);
            }
        }

        // An unknown clip name yields a default entry with a null clip and volume scale 0.
        var data = obj.GetAudioData(clipName);
        PlaySceneSound(data.clip, data.volumeScale);
    }

    public void PlaySceneSound(AudioClip clip, float volumeScale = 1)
    {
        // The enabled flag mirrors m_soundOn and m_scene, so a muted game drops the clip rather
        // than queuing it.
        if (sceneAudioSource.enabled)
        {
            sceneAudioSource.PlayOneShot(clip, volumeScale);
        }
    }

    public void PlayUISound(AudioClip clip, float volumeScale = 1)
    {
        if (uiAudioSource.enabled)
        {
            uiAudioSource.PlayOneShot(clip, volumeScale);
        }
    }

    public void SwitchMusic(bool value, bool fromMatch3 = false)
    {
        // Acts only on a change; fromMatch3 true stores the setting without touching the players.
        if (m_musicOn != value)
        {
            m_musicOn = value;

            PlayerPrefs.SetInt("PlayerPrefs.MuteMusic", m_musicOn ? 0 : 1);
            PlayerPrefs.Save();

            if (!fromMatch3)
            {
                UpdateGameMusicPlayers();
            }
        }
    }

    public void UpdateGameSoundVolume()
    {
        // Rain fades game music to silence over 2 seconds; otherwise it fades back to full volume
        // only when not already there.
        if (ambientPlayers.sadWeatherSound)
        {
            SwitchGameSoundVolume(0,2);
        }
        else if (!ambientPlayers.sadWeatherSound && gameMusic.volume != 1)
        {
            SwitchGameSoundVolume(1,2);
        }
    }
    
    private void SwitchGameSoundVolume(float value,float speed)
    {
        gameMusic.DOFade(value, speed);
    }
    
    public void SwitchSound(bool value, bool fromMatch3 = false)
    {
        // UI and scene sources always follow the new value; ambient playback is started or stopped
        // only when fromMatch3 is false.
        if (m_soundOn != value)
        {
            m_soundOn = value;

            PlayerPrefs.SetInt("PlayerPrefs.MuteSound", m_soundOn ? 0 : 1);
            PlayerPrefs.Save();

            UpdateUISource();
            UpdateSceneSource();

            if (!fromMatch3)
            {
                UpdateSoundSources();
            }
        }
    }

    public bool IsMusicOn()
    {
        return m_musicOn;
    }

    public bool IsSoundOn()
    {
        return m_soundOn;
    }

    /// <summary>
    /// FadeOut here starts a source at volume 0 and raises it, and FadeIn lowers it to 0 and stops
    /// it. Example: entering ZooScene with fade brings game music up while loading music dies away,
    /// Match3Scene silences both, and Loading brings loading music up. Nothing happens when music
    /// is off.
    /// </summary>
    public void PlayMusic(string sceneName, bool useFade = true)
    {
        if (!m_musicOn) return;

        if ("ZooScene".Equals(sceneName))
        {
            if (useFade)
            {
                gameMusic.FadeOut();
                loadingAudioSource.FadeIn();
            }
            else
            {
                gameMusic.Play();
                loadingAudioSource.Stop();
            }
        }
        else if ("Match3Scene".Equals(sceneName))
        {
            if (useFade)
            {
                gameMusic.FadeIn();
                loadingAudioSource.FadeIn();
            }
            else
            {
                gameMusic.Stop();
                loadingAudioSource.Stop();
            }
        }
        else if (sceneName.Equals("Loading"))
        {
            if (useFade)
            {
                loadingAudioSource.FadeOut();
            }
            else
            {
                loadingAudioSource.Play();
            }
        }
        else
        {
            Debug.LogError("Not implement needed scene audio source. scene name:" + sceneName, this);
        }
    }

    void StopGameMusic()
    {
        gameMusic.Stop();
    }

    private void UpdateGameMusicPlayers()
    {
        gameMusic.mute = !m_musicOn;
        loadingAudioSource.mute = !m_musicOn;
        
        // Uses Unity's active scene name; game music is played only in ZooScene and only when not
        // muted.
        if (SceneManager.GetActiveScene().name.Equals("ZooScene") && (!gameMusic.mute))
        {
            gameMusic.Play();
        }
    }
    
    private void UpdateUISource()
    {
        uiAudioSource.enabled = m_soundOn;
    }

    private void UpdateSceneSource()
    {
        // Scene sounds need both the sound setting and m_scene. Nothing shown sets m_scene, so it
        // stays true.
        sceneAudioSource.enabled = m_soundOn && m_scene;
    }
    
    private void UpdateSoundSources()
    {
        // PlayAmbient also returns early itself when sound is off.
        if (m_soundOn)
        {
            ambientPlayers.PlayAmbient();
        }
        else
        {
            ambientPlayers.StopAmbient();
        }
    }
    
    private void SceneManager_activeSceneStartChanged(string arg0, string arg1)
    {
        // Any scene load starts loading music, whatever the scenes involved.
        PlayMusic("Loading", true);
    }

    private void SceneManager_activeSceneChanged(string arg0, string arg1)
    {
        // arg1 is the new scene name; a name with no case only logs an error.
        PlayMusic(arg1, true);
    }

    protected override void OnDestroy()
    {
        // Tweens are killed before destruction so none keeps running on a destroyed source.
        gameMusic.KillTweens();
        uiAudioSource.KillTweens();
        sceneAudioSource.KillTweens();
        loadingAudioSource.KillTweens();
        base.OnDestroy();
    }
}
