/*
 * Plays looping background music from a clip list and fades it in and out with DOTween, respecting
 * the global sound flag.
 */
using UnityEngine;
using DG.Tweening;
public class Music : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] MUSIC;
    public bool bRandomPlay = false;
    public bool bPlayAwake = false;
    public int nStartPlayIndex = 0;
    public float fDelayTime = 0f;
    [Range(0, 1)]
    public float Volume = 1;
    [Range(-3, 3)]
    public float Pitch = 1;

    public void PlayMusic()
    {
        if (GameRunManager.bIsSound)
        {
            if (bRandomPlay)
            {
                if (MUSIC.Length > 0)
                {
                    // Integer Random.Range excludes the maximum, so the index is always within the
                    // array.
                    audioSource.clip = MUSIC[Random.Range(0, MUSIC.Length)];
                    // Music starts silent at volume 0; it is heard only after AddVolume fades it
                    // up.
                    audioSource.volume = 0f;
                    audioSource.pitch = Pitch;
                    audioSource.loop = true;
                    audioSource.Play();
                }
            }
            else
            {
                audioSource.clip = MUSIC[nStartPlayIndex];
                audioSource.volume = 0f;
                audioSource.pitch = Pitch;
                audioSource.loop = true;
                audioSource.Play();
            }
        }
    }

    public void StopMusic()
    {

        audioSource.Stop();
    }

    public void ReplayMusic()
    {
        audioSource.Play();
    }

    public void MinusVolume()
    {

        // Fades to silence over one second and then stops playback.
        audioSource.DOFade(0, 1).OnComplete(
             StopMusic
        );
    }

    public void AddVolume()
    {
        audioSource.DOFade(Volume, 0.5f);
    }

    public void MainUISoundOff()
    {
        // Killing running tweens first stops a pending fade-out from firing its Stop callback
        // after the music is restarted.
        audioSource.DOKill();
        MinusVolume();
    }

    public void MainUISoundOn()
    {
        audioSource.DOKill();
        // An already assigned clip is resumed instead of choosing a new one.
        if (audioSource.clip != null)
        {
            ReplayMusic();
        }
        else
        {
            PlayMusic();
        }
        AddVolume();
    }

}
