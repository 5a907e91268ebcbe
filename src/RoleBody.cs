/*
 * Keeps the car's body on the road and runs its effects and crash sequence. Each LateUpdate, a
 * linecast from the body to transRayCheck sets the body just above the hit surface. When nothing
 * is hit, the game ends and a timed chain runs: a small shake and a death effect, then after 0.3 s
 * a sound, hiding the car and a big shake, then after 0.8 s the game-over screen. A diamond
 * trigger collects and saves a diamond, and ChangeCarEFXColor tints the trail and smoke for the
 * chosen car.
 */
using UnityEngine;
using DG.Tweening;

public class RoleBody : MonoBehaviour
{
    public static RoleBody _instance;

    public Transform transCameraLook;
    public Transform transRayCheck;
    public ParticleSystem[] pss;
    public TrailRenderer trail;
    /// <summary>
    /// Indexed by GameRunManager.nChoiceCarIndex, so both arrays need seven entries, one for each
    /// car from 0 to 6.
    /// </summary>
    public Color[] colorTrailEFXs = new Color[7];
    public Color[] colorSmokePSEFXs = new Color[7];

    Vector3 vecNow;
    /// <summary>
    /// MainModule is a struct view onto its particle system, so setting startColor through this
    /// copy still changes the system.
    /// </summary>
    ParticleSystem.MainModule psMain;
    Gradient gradient = new Gradient();
    RaycastHit hit;

    void Awake()
    {
        _instance = this;
        // Stopped and cleared so no smoke or trail shows before play begins.
        for (int i = 0; i < pss.Length; i++)
        {
            pss[i].Stop();
        }
        trail.Clear();
    }
    public void ChangeCarEFXColor() {
        // The cases differ only in index. The trail gets one solid color whose alpha rises from 0
        // to 0.388 over the first 7.1% of its length and falls back to 0 at the end. All smoke
        // systems get the matching start color. An index outside 0–6 changes nothing.
        switch (GameRunManager.nChoiceCarIndex)
        {
            case 0:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[0], 0.0f), new GradientColorKey(colorTrailEFXs[0], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[0];
                }
                break;
            case 1:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[1], 0.0f), new GradientColorKey(colorTrailEFXs[1], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[1];
                }
                break;
            case 2:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[2], 0.0f), new GradientColorKey(colorTrailEFXs[2], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[2];
                }
                break;
            case 3:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[3], 0.0f), new GradientColorKey(colorTrailEFXs[3], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[3];
                }
                break;
            case 4:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[4], 0.0f), new GradientColorKey(colorTrailEFXs[4], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[4];
                }
                break;
            case 5:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[5], 0.0f), new GradientColorKey(colorTrailEFXs[5], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[5];
                }
                break;
            case 6:
                //trail
                gradient.SetKeys(
                    new GradientColorKey[] { new GradientColorKey(colorTrailEFXs[6], 0.0f), new GradientColorKey(colorTrailEFXs[6], 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(0.388f, 0.071f), new GradientAlphaKey(0.0f, 1.0f) }
                    );
                trail.colorGradient = gradient;
                //ps
                for (int i = 0; i < pss.Length; i++)
                {
                    psMain = pss[i].main;
                    psMain.startColor = colorSmokePSEFXs[6];
                }
                break;
        }
    }

    void LateUpdate()
    {
        if (GameRunManager.bGameOver)
        {
            return;
        }
        
        // Anything hit between the body and transRayCheck counts as ground; the body keeps its x
        // and z and sits 0.02 above the hit point.
        if (Physics.Linecast(transform.position, transRayCheck.position, out hit))
        {
            if (hit.collider != null)
            {
                vecNow = transform.position;
                vecNow.y = hit.point.y + 0.02f;
                transform.position = vecNow;
            }
        }
        else
        {
            // With no ground between the two points, the game state is ended first, then the
            // controller is stopped, then the crash effects start.
            GameRunManager.GameOver();
            RoleController._instance.RoleGameOverStopAll();
            StopPsAndTrail();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Diamonds are recognised by tag, which must match the pool name string.
        if (other.tag == PoolNames.Item_Diamond)
        {
            // The diamond goes back to the pool rather than being destroyed, and the new count is
            // saved at once before the UI and sound update.
            PoolsManager.POOL_OBJS.Despawn(other.transform);
            DataManager._instance.userDatas.nDiamond++;
            DataManager._instance.SaveData();
            PlayUI._instance.ShowDiamond();
            AudioManager._instance.Spawn2DAudio(PoolNames.AUDIO_GETDIAMOND);
        }
    }

    public void StopPsAndTrail()
    {
        // A short, light shake: 0.15 s at strength 0.05.
        Camera.main.DOShakePosition(0.15f, 0.05f, 100, 180f, false);

        for (int i = 0; i < pss.Length; i++)
        {
            pss[i].Stop();
        }
        trail.Clear();
        AudioManager._instance.Spawn2DAudio(PoolNames.AUDIO_DEADSTART);
        PoolsManager.POOL_OBJS.Spawn(PoolNames.EFX_DEAD, transform.position + Vector3.up * 0.04f, Quaternion.identity);

        // Invoke finds DelayShake by name, so renaming that method silently breaks the crash
        // chain.
        Invoke("DelayShake", 0.3f);
    }
    /// <summary>
    /// Starts only the particle systems; the trail is not touched here.
    /// </summary>
    public void PlayPsAndTrail()
    {
        for (int i = 0; i < pss.Length; i++)
        {
            pss[i].Play();
        }
    }

    void DelayShake()
    {
        AudioManager._instance.Spawn2DAudio(PoolNames.AUDIO_DEAD);
        HidCar();
        // A longer, stronger shake than the first, 1 s at strength 0.3, with values snapped to
        // whole numbers.
        Camera.main.DOShakePosition(1f, 0.3f, 100, 180f, true);
        // Also called by name, so DelayTimeShowGameOverUI must keep that exact name.
        Invoke("DelayTimeShowGameOverUI", 0.8f);
    }

    void DelayTimeShowGameOverUI()
    {
        PlayUI._instance.ShowUIGameOver();
    }

    public void HidCar()
    {
        gameObject.SetActive(false);
    }
    public void ShowCar()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Sets world rotation and local position to zero, stops the previous run's smoke and trail,
    /// and brings back the car hidden by the crash chain. Smoke stays off until PlayPsAndTrail.
    /// </summary>
    public void RoleBodyNewGame()
    {
        transform.eulerAngles = Vector3.zero;
        transform.localPosition = Vector3.zero;
        for (int i = 0; i < pss.Length; i++)
        {
            pss[i].Stop();
        }
        trail.Clear();
        ShowCar();
    }
}
