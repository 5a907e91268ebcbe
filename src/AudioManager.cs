/*
 * Holds the scene's background music source and spawns pooled one-shot sound objects that despawn
 * themselves, both gated by the player's audio settings.
 */
using UnityEngine;
using DG.Tweening;

public class AudioManager : MonoBehaviour
{
    public AudioSource BGM;
    public static AudioManager _instance;
    // Use this for initialization
    void Awake()
    {
        // Each Awake overwrites the static reference, so the last object to wake becomes the
        // shared instance.
        _instance = this;
    }

    public void InitAll()
    {
        
            // Background music starts only when the saved user data has audio enabled.
            if (DataManager._instance.userDatas.bIsAudio)
            {
                PlayBGM();
            }
    }

    public void Spawn2DAudio(string strPoolname)
    {
        if (GameRunManager.bIsSound)
        {
            // The pooled object is spawned at the origin and returned to the pool after exactly
            // the clip length, ignoring pitch.
            Transform tranT = PoolsManager.POOL_OBJS.Spawn(strPoolname, Vector3.zero, Quaternion.identity);
            AudioSource audioSource = tranT.GetComponent<AudioSource>();
            audioSource.Play();
            tranT.gameObject.GetComponent<DelKeepClip>().SetDelTime(audioSource.clip.length);
        }

    }

    /// <summary>
    /// Same as Spawn2DAudio but the caller chooses how long the object lives before despawning,
    /// which can cut the clip short or keep it longer.
    /// </summary>
    public void Spawn2DAudioSetDelTime(string strPoolname,float fDelTime)
    {
        if (GameRunManager.bIsSound)
        {
            Transform tranT = PoolsManager.POOL_OBJS.Spawn(strPoolname, Vector3.zero, Quaternion.identity);
            AudioSource audioSource = tranT.GetComponent<AudioSource>();
            audioSource.Play();
            tranT.gameObject.GetComponent<DelKeepClip>().SetDelTime(fDelTime);
        }
    }
    public void StopBGM()
    {
        BGM.Stop();
    }

    public void PlayBGM()
    {
        BGM.Play();
    }
}
