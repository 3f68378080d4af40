/*
 * Central sound service. It scales each AudioSource by a per-category volume and a master volume,
 * plays it, or fades it in over time. It also hands out independent clones of serialized effect
 * sources so callers can own and play them separately. The first instance to start registers
 * itself as the static instance.
 */
using UnityEngine;
using System.Collections;

public class GameAudioController : MonoBehaviour
{
    public static GameAudioController instance;
    [SerializeField]
    private AudioSource cannonFireSound;
    [SerializeField]
    private AudioSource cannonBallImpactBoatSound;
    [SerializeField]
    private AudioSource cannonBallImpactWaterSound;
    [SerializeField]
    private AudioSource cannonBallImpactGroundSound;
    [SerializeField]
    private AudioSource cannonReloadSound;
    [SerializeField]
    private AudioSource boatImpactBoatSound;
    [SerializeField]
    private AudioSource levelWinSound;

    /// <summary>
    /// All volumes are multipliers, normally from 0 to 1. The master volume multiplies each
    /// category volume.
    /// </summary>
    public float masterVolume = 1.0f;
    public float musicVolume = 1.0f;
    public float ambienceVolume = 1.0f;
    public float gameVolume = 1.0f;

    void Start()
    {
        if(instance == null)
        {
            instance = this;
        } 
        else
        {
            // Only this component is removed from a duplicate, not its GameObject.
            Destroy(this);
        }
    }
    /// <summary>
    /// Maps a sound category to its volume. An unrecognised category logs an error and returns 0,
    /// which silences the sound.
    /// </summary>
    private float GetSoundModifier(GameSoundType soundType)
    {
        float soundModifier = 1.0f;
        if (soundType == GameSoundType.Music)
        {
            soundModifier = musicVolume;
        }
        else if (soundType == GameSoundType.Ambient)
        {
            soundModifier = ambienceVolume;
        }
        else if (soundType == GameSoundType.Game)
        {
            soundModifier = gameVolume;
        }
        else
        {
            Debug.LogError("No soundtype found for sound");
            soundModifier = 0;
        }
        return soundModifier;
    }

    public void PlaySound(AudioSource sound, GameSoundType soundType)
    {
        float soundModifier = GetSoundModifier(soundType);
        // Example: a Game sound with gameVolume 0.5 and masterVolume 0.8 plays at volume 0.4.
        sound.volume = soundModifier * masterVolume;

        // A source that is already playing keeps playing from its current position; only its
        // volume changes.
        if(!sound.isPlaying)
            sound.Play();
    }

    public void FadeSoundInAndPlay(AudioSource sound, GameSoundType soundType, float fadeInTime)
    {
        // The target volume is computed before the null check, so a null sound still queries the
        // category.
        float soundModifier = GetSoundModifier(soundType) * masterVolume;

        if (sound == null) return;
        sound.volume = 0;
        if (!sound.isPlaying)
            StartCoroutine(FadeInSound(sound, soundModifier, fadeInTime));
    }

    /// <summary>
    /// Ramps volume linearly from 0 to maxSoundVolume over fadeInTime seconds of scaled time.
    /// Example: max 0.4 over 2 seconds gives 0.2 after 1 second. The final assignment sets the
    /// exact target that the loop's last step can fall short of.
    /// </summary>
    private IEnumerator FadeInSound(AudioSource sound, float maxSoundVolume, float fadeInTime)
    {
        sound.Play();
        float currentTime = 0;
        while(currentTime < fadeInTime)
        {
            // A destroyed Unity object compares equal to null, so the fade stops if the source is
            // destroyed mid-fade.
            if(sound == null)
            {
                yield break;
            }
            sound.volume = (currentTime / fadeInTime) * maxSoundVolume;
            currentTime += Time.deltaTime;
            yield return null;
        }
        sound.volume = maxSoundVolume;
    }

    public void PlayWinSound()
    {
        float soundModifier = GetSoundModifier(GameSoundType.Game);
        // The win sound is optional; when it is not assigned, the call does nothing.
        if (levelWinSound == null) return;
        levelWinSound.volume = soundModifier * masterVolume;
        levelWinSound.Play();
    }

    /// <summary>
    /// Each Get…Copy method clones the serialized source's GameObject and returns the clone's
    /// AudioSource. The caller owns the clone and must destroy it.
    /// </summary>
    public AudioSource GetCannonFireSoundCopy()
    {
        return Instantiate(cannonFireSound);
    }
    public AudioSource GetCannonImpactBoatSoundCopy()
    {
        return Instantiate(cannonBallImpactBoatSound);
    }

    public AudioSource GetCannonImpactWaterSoundCopy()
    {
        return Instantiate(cannonBallImpactWaterSound);
    }

    public AudioSource GetCannonImpactGroundSoundCopy()
    {
        return Instantiate(cannonBallImpactGroundSound);
    }

    public AudioSource GetCannonReloadedSoundCopy()
    {
        return Instantiate(cannonReloadSound);
    }

    public AudioSource GetBoatImpactSoundCopy()
    {
        return Instantiate(boatImpactBoatSound);
    }
}
