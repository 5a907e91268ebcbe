/*
 * Creates every object and component in one constructor and wires their fields to each other
 * directly, giving the values that the components' Awake and Start methods later read. Pool
 * prefabs are registered inactive and serve as templates that the pool copies by name.
 * ClickRestart plays the button's click and then restarts, in that order. Three static helpers
 * make a child at a local position, an inactive pool prefab and a silent mono 44.1 kHz clip.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the Unity scene would: its objects, their components and inspector values.
/// The art is blank: silent clips and named materials.
/// </summary>
public class SceneBuilder
{
    public CreateMap map;
    public GameObject objRestartButton;
    public Music music;
    public UIIndexSound uiIndexSound;
    public ADSManager ads;

    public SceneBuilder()
    {
        GameObject objMap = new GameObject("Map") { tag = "Road" };
        map = objMap.AddComponent<CreateMap>();
        map.spline = objMap.AddComponent<Spline>();
        // Four nodes start the road, and Spline.GetPositionOnSpline spreads t over Length − 1 = 3
        // segments.
        for (int i = 0; i < 4; i++)
        {
            map.spline.AddSplineNode();
        }
        map.splineMesh = objMap.AddComponent<SplineMesh>();
        // The mesh builder reads its nodes from this spline, which sits on the same object.
        map.splineMesh.spline = map.spline;
        map.splineMesh.width = 4.5f;
        map.meshRender = objMap.AddComponent<MeshRenderer>();
        // No sharedMesh is set here, and Physics.Linecast skips mesh colliders without one until a
        // mesh is assigned.
        objMap.AddComponent<MeshCollider>();
        map.fCreateDiamondChance = 10;

        RoleController role = new GameObject("Role").AddComponent<RoleController>();
        role.fSpeed = 5;
        role.fTurnSpeed = 200;
        // The car sits at the role's origin, so it moves and turns with the role.
        GameObject objCar = Child(role.gameObject, "Car", Vector3.zero);
        RoleBody body = objCar.AddComponent<RoleBody>();
        objCar.AddComponent<SphereCollider>().radius = 0.3f;
        // Two smoke emitters sit behind the car, 0.2 to either side and 0.3 back.
        body.pss = new[] { Child(objCar, "SmokeLeft", new Vector3(-0.2f, 0, -0.3f)), Child(objCar, "SmokeRight", new Vector3(0.2f, 0, -0.3f)) }
            .Select(obj => obj.AddComponent<ParticleSystem>()).ToArray();
        body.trail = objCar.AddComponent<TrailRenderer>();
        // Seven hues are spaced evenly around the wheel: for i = 2 the hue is 2/7 ≈ 0.286. The
        // trail colour is strong (saturation 0.8) and the smoke is pale (0.3). This indexing needs
        // RoleBody's arrays to hold at least seven entries already.
        for (int i = 0; i < 7; i++)
        {
            body.colorTrailEFXs[i] = Color.HSVToRGB(i / 7f, 0.8f, 1);
            body.colorSmokePSEFXs[i] = Color.HSVToRGB(i / 7f, 0.3f, 1);
        }
        body.transCameraLook = Child(objCar, "CameraLook", new Vector3(0, 0.3f, 0)).transform;
        body.transRayCheck = Child(objCar, "RayCheck", new Vector3(0, -1, 0)).transform;

        CameraFl cameraFl = new GameObject("CameraRig").AddComponent<CameraFl>();
        cameraFl.fFlSpeed = 5;
        cameraFl.ps = cameraFl.gameObject.AddComponent<ParticleSystem>();
        // The camera sits 3 units above and 4 units behind the rig.
        GameObject objCamera = Child(cameraFl.gameObject, "Main Camera", new Vector3(0, 3, -4));
        // Camera.main returns only a camera with this tag.
        objCamera.tag = "MainCamera";
        objCamera.AddComponent<Camera>();

        GameRunManager run = new GameObject("GameRunManager").AddComponent<GameRunManager>();
        run.matUseRoadNomal = new Material { name = "RoadNomal" };
        run.matUseRoadAlpha = new Material { name = "RoadAlpha" };
        // The road is given the RoadNomal object itself, and Print reports it by that name.
        map.meshRender.material = run.matUseRoadNomal;
        new GameObject("DataManager").AddComponent<DataManager>();
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.BGM = audio.gameObject.AddComponent<AudioSource>();
        // 90 s at 44100 Hz gives 3,969,000 samples, so the clip's length is 90.
        audio.BGM.clip = Clip("BGM", 90);
        audio.BGM.loop = true;
        new GameObject("PoolsManager").AddComponent<PoolsManager>();

        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        // SpawnPool.Awake registers the pool under poolName, so the name must be set before that
        // Awake runs.
        pool.poolName = PoolNames.POOL;
        GameObject objDiamond = Prefab(pool, PoolNames.Item_Diamond);
        objDiamond.tag = PoolNames.Item_Diamond;
        SphereCollider diamondCollider = objDiamond.AddComponent<SphereCollider>();
        // As a trigger, the diamond makes CheckTriggers report an overlap with the car's 0.3
        // sphere once their centres are closer than 0.3 + 0.3 = 0.6.
        diamondCollider.isTrigger = true;
        diamondCollider.radius = 0.3f;
        objDiamond.AddComponent<Diamond>().fMaxSideOffset = 1.5f;
        GameObject objDeadEFX = Prefab(pool, PoolNames.EFX_DEAD);
        objDeadEFX.AddComponent<ParticleSystem>();
        objDeadEFX.AddComponent<PlayOnWake>().AUDIO = new[] { Clip("Boom", 1.5f) };
        // Each sound prefab plays a 0.5 s clip (22050 samples) named after its pool entry.
        foreach (string strName in new[] { PoolNames.AUDIO_DEAD, PoolNames.AUDIO_DEADSTART, PoolNames.AUDIO_GETDIAMOND, PoolNames.UICLICK })
        {
            GameObject objSound = Prefab(pool, strName);
            objSound.AddComponent<AudioSource>().clip = Clip(strName, 0.5f);
            objSound.AddComponent<DelKeepClip>();
        }

        PlayUI ui = new GameObject("PlayUI").AddComponent<PlayUI>();
        ui.textDiamond = Child(ui.gameObject, "DiamondText", Vector3.zero).AddComponent<Text>();
        ui.objGameOver = Child(ui.gameObject, "GameOverPanel", Vector3.zero);
        // The panel starts hidden, and Program accepts restart only while it is active.
        ui.objGameOver.SetActive(false);
        objRestartButton = Child(ui.objGameOver, "RestartButton", Vector3.zero);
        objRestartButton.AddComponent<UISound>();

        ads = new GameObject("ADSManager").AddComponent<ADSManager>();
        music = new GameObject("Music").AddComponent<Music>();
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        music.MUSIC = new[] { Clip("Music0", 120), Clip("Music1", 150) };
        uiIndexSound = new GameObject("UIIndexSound").AddComponent<UIIndexSound>();
        uiIndexSound.UIAUDIO = new[] { Clip("Tap", 0.2f), Clip("Swipe", 0.4f) };
    }

    /// <summary>
    /// The restart button on the game over panel: its click sound, then the restart.
    /// </summary>
    public void ClickRestart()
    {
        // The click sound's OnClick runs first, and then the restart hides the panel and starts a
        // new run.
        objRestartButton.SendMessage("OnClick");
        PlayUI._instance.OnClickRestart();
    }

    static GameObject Child(GameObject objParent, string strName, Vector3 vecLocalPos)
    {
        GameObject obj = new GameObject(strName);
        // The parent is set before localPosition, so the offset is measured from the parent.
        obj.transform.parent = objParent.transform;
        obj.transform.localPosition = vecLocalPos;
        return obj;
    }

    static GameObject Prefab(SpawnPool pool, string strName)
    {
        GameObject obj = new GameObject(strName);
        // While inactive, the template is skipped by the engine's per-frame calls and its collider
        // lists. Spawn finds it in prefabs by name and copies it.
        obj.SetActive(false);
        pool.prefabs.Add(obj.transform);
        return obj;
    }

    /// <summary>
    /// The sample count is seconds × 44100, truncated. For example, 0.2 s gives 8820 samples, so
    /// length returns to 0.2.
    /// </summary>
    static AudioClip Clip(string strName, float fSeconds) => AudioClip.Create(strName, (int)(fSeconds * 44100), 1, 44100, false);
}
