/*
 * Drives one AudioSource. It scales the Inspector volume by the user sound volume, follows the
 * user sound on/off switch through UserSettings events, and plays either once or as a repeating
 * loop of random clips. Start finds the source, subscribes, and then either plays (possibly after
 * DelayedStart) or leaves the source disabled until Play is called. Update polls the game menu
 * state, pausing on pause, loss or win and resuming when normal play returns; needToContinue is
 * the flag that Pause and Resume share.
 */
using UnityEngine;

/// <summary>
/// To be attached on the root prefab for a sound effect
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CustomAudioSource : MonoBehaviour
{
    public bool MuteOnPause = true;
    public bool MuteOnEnd = true;

    public float DelayedStart;
    public bool AutoPlay;
    
    public bool DestroyOnEnd;

    [Header("Loop")]
    public bool CustomLoop;
    public float LoopInterval;
    public AudioClip[] LoopSounds;

    /// <summary>
    /// Reference to AudioSource
    /// </summary>
    private AudioSource source;

    /// <summary>
    /// Inspector volume, scaled by the user sound volume at start and on each change.
    /// </summary>
    private float preferredVolume;

    /// <summary>
    /// Pause sets this when there is something to continue, and Resume clears it, so each pause
    /// leads to at most one restart.
    /// </summary>
    private bool needToContinue;

    void Start()
    {
        source = GetComponent<AudioSource>();

        // Without an AudioSource this component removes itself, so no handler is left running
        // against a null source.
        if (source)
        {
            preferredVolume = source.volume;
            Subscribe();
            // Applies the user volume once now, so the source is scaled before any change event
            // arrives.
            HandleSoundVolumeChanged();
            
            if (AutoPlay)
            {
                if (DelayedStart > 0)
                {
                    // Disabled so the source stays silent until the delayed Play_Internal enables
                    // it.
                    source.enabled = false;
                    Invoke("Play_Internal", DelayedStart);

                }
                else
                {
                    Play_Internal();
                }
            }
            else
            {
                source.enabled = false;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        // Subscription happens once in Start, so it is kept while the object is disabled.
        Unsubscribe();
    }

    private void Subscribe()
    {
        UserSettings.SoundVolumeChanged += HandleSoundVolumeChanged;
        UserSettings.SoundChanged += HandleSoundChanged;
    }

    private void HandleSoundVolumeChanged()
    {
        source.volume = preferredVolume * UserSettings.SoundVolume;
    }

    private void Unsubscribe()
    {
        UserSettings.SoundChanged -= HandleSoundChanged;
        UserSettings.SoundVolumeChanged -= HandleSoundVolumeChanged;
    }

    private void HandleSoundChanged()
    {
        source.enabled = UserSettings.SoundEnabled;
    }

    void Update()
    {
        if (NGameMenu.Instance)
        {
            // In Pause (when MuteOnPause is set) or in Loss or Win (when MuteOnEnd is set), Pause
            // runs every frame. Back in NormalGame, Resume runs only once, because it clears
            // needToContinue.
            if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.NormalGame )
            {
                if ((MuteOnPause && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause) ||
                    (MuteOnEnd && (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss ||
                                   NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)))
                {
                    Pause();
                }
            }
            else
            {
                if (needToContinue)
                {
                    Resume();
                }
            }
        }
    }

    public void Play()
    {
        if (DelayedStart > 0)
        {
            Invoke("Play_Internal", DelayedStart);
        }
        else
        {
            Play_Internal();
        }
    }

    void Play_Internal()
    {
        if (UserSettings.SoundEnabled)
        {
            if (CustomLoop)
            {
                // A custom loop picks a random clip each cycle. The int overload of Random.Range
                // excludes its upper bound, so any index from 0 to Length-1 can be chosen. With an
                // empty array the current clip is kept.
                if (LoopSounds.Length > 0)
                    source.clip = LoopSounds[Random.Range(0, LoopSounds.Length)];
            }

            source.enabled = true;
            source.Play();
        }
        else
        {
            source.enabled = false;
        }

        if (CustomLoop)
        {
            // The loop re-enters through Play, so each cycle waits LoopInterval plus DelayedStart.
            // Pause and Stop cancel this pending call.
            Invoke("Play", LoopInterval);
        }
        else
        {
            if (DestroyOnEnd)
            {
                // The object is removed one second after the clip's length; for example, a 2.5 s
                // clip is destroyed after 3.5 s.
                Destroy(gameObject, source.clip.length + 1);
            }
        }
    }

    public void Stop()
    {
        CancelInvoke("Play");

        if (!source)
        {
            source = GetComponent<AudioSource>();
        }

        source.Stop();

        if (DestroyOnEnd)
        {
            Destroy(gameObject);
        }
    }

    public void Pause()
    {
        CancelInvoke("Play");

        if (!source)
        {
            source = GetComponent<AudioSource>();
        }

        if (source.isPlaying || CustomLoop)
        {
            // Remembers to resume when audio was playing at pause time, or for a custom loop,
            // whose next Play was just cancelled.
            needToContinue = true;
        }

        source.Pause();
    }

    public void Resume()
    {
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }

        if (needToContinue)
        {
            needToContinue = false;
            Play_Internal();
        }
    }
}
