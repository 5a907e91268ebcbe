/*
 * On click, plays the pooled UI click sound with this component's volume and pitch, if sound is
 * enabled.
 */
using UnityEngine;

public class UISound : MonoBehaviour
{
    AudioSource audioSource;

    [Range(0, 1)]
    public float Volume = 1;

    [Range(-3, 3)]
    public float Pitch = 1;
    Transform tranT;

    void OnClick()
    {
        if (GameRunManager.bIsSound)
        {
            tranT = PoolsManager.POOL_OBJS.Spawn(PoolNames.UICLICK, Vector3.zero, Quaternion.identity);
            audioSource = tranT.GetComponent<AudioSource>();
            audioSource.volume = Volume;
            audioSource.pitch = Pitch;
            audioSource.loop = false;
            // No clip is assigned here, so the pooled click object's own clip is played, and its
            // length sets the despawn delay.
            audioSource.Play();
            tranT.gameObject.GetComponent<DelKeepClip>().SetDelTime(audioSource.clip.length / Mathf.Abs(Pitch));
        }
    }
    
}
