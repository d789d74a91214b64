/*
 * Plays ambience in the zoo scene through two AudioSource players that take turns. Each Update,
 * TrySwitchAmbient waits for the current clip to end and loads the container from the "audio"
 * bundle once. It then plays the rain clip if a weather condition holds, or a random clip on the
 * other player, and moves to that player's mixer snapshot. SceneLoader scene events start or stop
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AmbientSoundPlayerController : MonoBehaviour
{
    public  static string AMBIENT_AUDIO_CONTAINER = "AmbientAudioContainer";
    
    private enum AmbientType
    {
        None,
        Music,
        AmbientSound
    }

    [Serializable]
    public class AmbientSoundPlayer
    {
        public AudioSource source;
        public AudioMixerSnapshot snaphot;
    }

    public AmbientSoundPlayer player1;
    public AmbientSoundPlayer player2;

    private AudioContainer ambientSounds;
    public bool sadWeatherSound;
    
    public float transitionDuration;

    private string _activeSceneName;
    
    private float _nextSwapTime;
    
    /// <summary>
    /// Player whose clip is playing now; the other waits and becomes primary on the next random
    /// switch.
    /// </summary>
    private AmbientSoundPlayer _primaryPlayer;
    private AmbientSoundPlayer _waitingPlayer;

    private void Awake()
    {
        InitPlayers();
        SceneLoader.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
    }

    private void Update()
    {
        TrySwitchAmbient();
    }

    public void PlayAmbient()
    {
        if (!AudioManager.Instance.IsSoundOn())
        {
            return;
        }

        try
        {
            TrySwitchAmbient();

            enabled = true;
        }
        catch (Exception e)
        {
            StopAmbient();
            SceneLoader.Instance.OnSceneChanged -= SceneManager_activeSceneChanged;
            throw e;
        }
    }

    public void StopAmbient()
    {
        _primaryPlayer.source.Stop();
        _waitingPlayer.source.Stop();

        // Zero makes the timer test pass at once, so the next PlayAmbient in the zoo scene starts
        // a clip without waiting.
        _nextSwapTime = 0;
        
        enabled = false;
    }

    private void InitPlayers()
    {
        _primaryPlayer = player1;
        _waitingPlayer = player2;
    }
    
    private void SwapPlayers()
    {
        var tmpPlayer = _primaryPlayer;
        _primaryPlayer = _waitingPlayer;
        _waitingPlayer = tmpPlayer;
    }

    private bool TrySwitchAmbient()
    {
        if (!ShouldSwitchClip()) 
            return false;

        if (!ambientSounds)
        {
            ambientSounds = AssetBundlesLoader.Instance.GetBundleAssetByName<AudioContainer>("audio", AMBIENT_AUDIO_CONTAINER, true);
        }
        
        if(!ambientSounds) return false;

        // Each condition is updated and read in list order, and the first that holds picks the
        // rain clip on the current player without a swap. If none holds, sadWeatherSound keeps the
        // last condition's state, or its previous value when the list is empty.
        foreach (var condition in ambientSounds.condition)
        {

            condition.Update();
            sadWeatherSound = condition.GetState();

            if (sadWeatherSound)
            {
                SetAudioClip(ambientSounds.raindAudio.clip);
                return true;
            }
        }

        SwapPlayers();
        SetAudioClip(ambientSounds.GetRandomClip());

        return true;
    }
    
    private void SetAudioClip(AudioClip clipToPlay)
    {
        AudioManager.Instance.UpdateGameSoundVolume();
        
        _primaryPlayer.source.clip = clipToPlay;
        // Example: a 30 s clip started at Time.time 100 gives a next switch at 130.
        _nextSwapTime = Time.time + _primaryPlayer.source.clip.length;
        _primaryPlayer.source.Play();
        _primaryPlayer.snaphot.TransitionTo(transitionDuration);
    }
    
    /// <summary>
    /// _activeSceneName is null until the first scene change event, so before that no clip ever
    /// starts.
    /// </summary>
    private bool ShouldSwitchClip() => "ZooScene".Equals(_activeSceneName) && Time.time >= _nextSwapTime;

    private AmbientType GetNewAmbientType()
    { 
        return "ZooScene".Equals(_activeSceneName) 
                ? AmbientType.AmbientSound
                : AmbientType.None;
    }
    
    private void SceneManager_activeSceneChanged(string arg0, string arg1)
    {
        if (string.IsNullOrEmpty(arg1))
            arg1 = "ZooScene";
        
        _activeSceneName = arg1;
        
        if ("ZooScene".Equals(_activeSceneName))
        {
            PlayAmbient();
        }
        else
        {
            StopAmbient();
        }
    }
}
