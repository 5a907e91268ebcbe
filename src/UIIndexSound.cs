/*
 * Plays a UI sound chosen by index from a clip list on a pooled, self-despawning audio object.
 */
using UnityEngine;

public class UIIndexSound : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip[] UIAUDIO;
    [Range(0, 1)]
    public float Volume = 1;
    [Range(-3, 3)]
    public float Pitch = 1;
    Transform tranT;

    public void PlayIndexSound(int nIndex)
    {
        if (UIAUDIO.Length > 0 && GameRunManager.bIsSound)
        {
            tranT = PoolsManager.POOL_OBJS.Spawn(PoolNames.AUDIO_DEAD, Vector3.zero, Quaternion.identity);
            audioSource = tranT.GetComponent<AudioSource>();
            audioSource.volume = Volume;
            audioSource.pitch = Pitch;
            audioSource.loop = false;
            // The caller's index must lie within UIAUDIO.
            audioSource.clip = UIAUDIO[nIndex];
            audioSource.Play();
            // Despawn waits clip length over absolute pitch, so a 3 s clip at pitch -1.5 lasts 2
            // s.
            tranT.gameObject.GetComponent<DelKeepClip>().SetDelTime(audioSource.clip.length / Mathf.Abs(Pitch));
        }

    }


}
