/*
 * Spawns a pooled positional audio object at this object's location on Start and plays one chosen
 * clip, skipping everything when the clip list is empty or sound is off.
 */
using UnityEngine;

public class PlayOnWake : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip[] AUDIO;
    public float fMaxDistance = 70;
    [Range(0, 1)]
    public float Volume = 1;
    [Range(-3, 3)]
    public float Pitch = 1;
    public float fDelayTime = 0f;
    public int nPlayIndex = 0;
    Transform tranT;
    // Use this for initialization
    void Start()
    {
        if (AUDIO.Length > 0&& GameRunManager.bIsSound)
        {
            tranT = PoolsManager.POOL_OBJS.Spawn(PoolNames.AUDIO_DEAD, transform.position, Quaternion.identity);
            audioSource = tranT.GetComponent<AudioSource>();
            audioSource.volume = Volume;
            audioSource.pitch = Pitch;
            audioSource.clip = AUDIO[nPlayIndex];
            audioSource.maxDistance = fMaxDistance;
            audioSource.Play();

            // Lifetime is clip length divided by absolute pitch; a 2 s clip at pitch 2 is
            // despawned after 1 s.
            tranT.gameObject.GetComponent<DelKeepClip>().SetDelTime(audioSource.clip.length / Mathf.Abs(Pitch));
        }
    }
}
