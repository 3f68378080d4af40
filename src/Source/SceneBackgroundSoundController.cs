/*
 * On start, fades in and plays every music and ambient source over fadeInTime, tagged by sound
 * type, through the GameAudioController singleton. VolumeChange repeats this and does nothing when
 * no controller exists.
 */
using UnityEngine;
using UnityEngine.InputSystem;

// fades in music and ambient on scene start
// also listens for volume changes
public class SceneBackgroundSoundController : MonoBehaviour
{
    public AudioSource[] music;
    public AudioSource[] ambient;
    public float fadeInTime = 3f;

    void Start()
    {
        VolumeChange();
    }

    public void VolumeChange()
    {
        if (GameAudioController.instance == null) return;

        foreach (var a in music)
            GameAudioController.instance.FadeSoundInAndPlay(a, GameSoundType.Music, fadeInTime);
        foreach (var a in ambient)
            GameAudioController.instance.FadeSoundInAndPlay(a, GameSoundType.Ambient, fadeInTime);
    }
    void Update()
    {

    }
}
