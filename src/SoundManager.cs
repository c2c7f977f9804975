/*
 * Keeps a single audio player alive across scene loads that plays effect clips and background
 * music. Playback depends on DataController.SoundData, which must be loaded before any play call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    public AudioClip soundClick;
    public AudioClip soundCardFlip;
    public AudioClip soundCardTake;
    public AudioClip soundCardDrop;
    public AudioClip soundUndo;
    public AudioClip soundGameWin;
    [SerializeField] AudioSource musicSource;
    private AudioSource audioSource;

    private void Awake()
    {
        if (Instance != null)
        {
            // A duplicate, for example one created when a scene reloads, is destroyed at once so
            // Instance keeps the first manager; the return skips the rest of setup.
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        audioSource = GetComponent<AudioSource>();

        DontDestroyOnLoad(gameObject);
    }

    public void PlaySound(AudioClip audio)
    {
        if (DataController.SoundData.IsSounds())
        {
            // Effects share one AudioSource, so a new clip cuts off any clip still playing.
            audioSource.clip = audio;
            audioSource.Play();
        }
    }

    /// <summary>
    /// Run through StartCoroutine: with sound on it waits 0.3 seconds between the two clips,
    /// otherwise it waits 0.5 seconds silently.
    /// </summary>
    public IEnumerator PlayGameOver(AudioClip audio1, AudioClip audio2)
    {
        if (DataController.SoundData.IsSounds())
        {
            audioSource.clip = audio1;
            audioSource.Play();
            yield return new WaitForSeconds(0.3f);
            audioSource.clip = audio2;
            audioSource.Play();
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void PlayMusic()
    {
        if (DataController.SoundData.IsSounds() && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void StopMusic()
    {
        // Doesn't check the setting, so music still stops after sound is turned off.
        if (musicSource.isPlaying)
        {
            musicSource.Stop();
        }
    }
}
