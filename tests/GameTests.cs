using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyMobile;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scene that example/ builds, run by the engine stand-in's loop.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Built again for every test. Its fields (map, music, ads, uiIndexSound, objRestartButton)
    /// give tests direct handles into the scene.
    /// </summary>
    readonly SceneBuilder scene;

    public GameTests()
    {
        // Runs before SceneBuilder, so the objects the GameObject constructor adds to
        // Engine.objects belong to this test's scene only.
        Engine.Reset();
        // GetTempFileName creates a new empty file, so saved keys such as nDiamond and bIsAudio
        // start unset unless a test writes them.
        PlayerPrefs.path = Path.GetTempFileName();
        // With a fixed seed, every UnityEngine.Random draw repeats from run to run, so checks that
        // depend on random layout give the same result each time.
        UnityEngine.Random.InitState(7);
        Input.SetMouseButton(false);
        // Static field, so it would otherwise keep whatever index an earlier test chose.
        GameRunManager.nChoiceCarIndex = 0;
        scene = new SceneBuilder();
    }

    /// <summary>
    /// Advances the game by whole engine steps; a test's elapsed frames is the sum of its Run
    /// arguments.
    /// </summary>
    static void Run(int nFrames)
    {
        for (int i = 0; i < nFrames; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Only objects active in the hierarchy are looked at, so a pooled sound stops counting once
    /// its object is deactivated, even if its source still reports playing.
    /// </summary>
    static List<string> PlayingClips() => Engine.objects.Where(obj => obj.activeInHierarchy)
        .Select(obj => obj.GetComponent<AudioSource>()).Where(source => source != null && source.isPlaying)
        .Select(source => source.clip.name).ToList();

    static Transform Car => RoleBody._instance.transform;

    /// <summary>
    /// Moves the controller far off the road (x 50, y -30) and runs one frame; after this the tests
    /// expect bGameOver to be set.
    /// </summary>
    static void CrashOffRoad()
    {
        RoleController._instance.transform.position = new Vector3(50, -30, 0);
        Run(1);
    }

    [Fact]
    public void Start_BuildsRoadAndCarWithEffectsBackgroundMusicAndCount()
    {
        PlayerPrefs.SetInt("nDiamond", 5);
        Run(1);
        // At least nine nodes after the first frame, written as 4 + 5. The diamond test also
        // treats the first four nodes apart.
        Assert.True(scene.map.spline.SplineNodes.Length >= 4 + 5);
        Assert.Same(scene.map.splineMesh.BentMesh, scene.map.GetComponent<MeshCollider>().sharedMesh);
        Assert.NotEmpty(scene.map.splineMesh.BentMesh.triangles);
        Assert.Equal(0, Car.position.x, 3);
        // The car rests 0.02 above the road; the driving test checks the same offset against a
        // linecast hit.
        Assert.Equal(0.02f, Car.position.y, 3);
        RoleBody body = RoleBody._instance;
        Assert.All(body.pss, ps => Assert.True(ps.isPlaying));
        Assert.Equal(body.colorTrailEFXs[0], body.trail.colorGradient.colorKeys[0].color);
        Color colorBG = Camera.main.backgroundColor;
        Assert.Equal(colorBG, RenderSettings.fogColor);
        // No channel of the background may exceed 0.15. The extra 0.0001 absorbs float rounding.
        Assert.True(new[] { colorBG.r, colorBG.g, colorBG.b }.Max() <= 0.1501f);
        Assert.True(AudioManager._instance.BGM.isPlaying);
        Assert.Equal("5", PlayUI._instance.textDiamond.text);
    }

    [Fact]
    public void Drive_StraightWhenReleasedRightWhenHeldOnRoadWithCameraFollowing()
    {
        // With the button released, x stays at 0 while z grows. Ten more frames with the button
        // held push x above 0.2.
        Run(10);
        Assert.Equal(0, Car.position.x, 3);
        Assert.True(Car.position.z > 0.5f);
        Input.SetMouseButton(true);
        Run(10);
        Assert.True(Car.position.x > 0.2f);
        // Casts from one unit above the car to one unit below it to find the road surface
        // underneath.
        Assert.True(Physics.Linecast(Car.position + Vector3.up, Car.position - Vector3.up, out RaycastHit hit));
        Assert.Equal(hit.point.y + 0.02f, Car.position.y, 3);
        Assert.InRange(Vector3.Distance(CameraFl._instance.transform.position, Car.position), 0.3f, 1.5f);
        Assert.True(CameraFl._instance.transform.position.z > 0.5f);
    }

    [Fact]
    public void EndlessRoad_GrowsBelowCameraWithEachPointLowerTrimsAboveAndRebuildsMesh()
    {
        Run(1);
        Spline spline = scene.map.spline;
        SplineNode[] before = spline.SplineNodes;
        Mesh meshBefore = scene.map.splineMesh.BentMesh;
        // At speed 0 the car stays where it is put, so only the teleports below move it along the
        // road.
        RoleController._instance.fSpeed = 0;
        for (int i = 0; i < 3; i++)
        {
            // Three times, the car is put on the second-to-last node and 40 frames run, so the
            // road grows past its end and drops nodes behind.
            RoleController._instance.transform.position = spline.SplineNodes[spline.SplineNodes.Length - 2].transform.position;
            Run(40);
        }
        SplineNode[] after = spline.SplineNodes;
        float fCameraY = Camera.main.transform.position.y;
        Assert.False(GameRunManager.bGameOver);
        Assert.DoesNotContain(after.Last(), before);
        // The newest node must lie more than 8.5 below the camera.
        Assert.True(fCameraY - after.Last().transform.position.y > 8.5f);
        Assert.DoesNotContain(before[0], after);
        for (int i = 1; i < after.Length; i++)
        {
            // Apart from the first four original nodes, each node must sit lower than the one
            // before it.
            Assert.True(before.Take(4).Contains(after[i]) || after[i].transform.position.y < after[i - 1].transform.position.y);
        }
        Assert.NotSame(meshBefore, scene.map.splineMesh.BentMesh);
        Assert.Same(scene.map.splineMesh.BentMesh, scene.map.GetComponent<MeshCollider>().sharedMesh);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(100)]
    public void DiamondChance_NoneAtZeroOneAtEachPointAtHundred(float fChance)
    {
        scene.map.fCreateDiamondChance = fChance;
        Run(1);
        int nDiamonds = Engine.objects.Count(obj => obj.activeSelf && obj.tag == PoolNames.Item_Diamond);
        // At 100 there is one diamond per node after the first four, so nine nodes give five
        // diamonds; at 0 there are none.
        Assert.Equal(fChance == 0 ? 0 : scene.map.spline.SplineNodes.Length - 4, nDiamonds);
    }

    [Fact]
    public void SeeThroughRoad_AlphaWhileRoadHidesCarNormalOtherwise()
    {
        Run(1);
        Transform transRig = CameraFl._instance.transform;
        // Places the camera rig 5 below and 4 ahead of the car. From there the road blocks the
        // view, so it must switch to its alpha material.
        transRig.position = Car.position + new Vector3(0, -5, 4);
        Run(1);
        Assert.Same(GameRunManager._instance.matUseRoadAlpha, scene.map.meshRender.material);
        transRig.position = Car.position;
        Run(1);
        Assert.Same(GameRunManager._instance.matUseRoadNomal, scene.map.meshRender.material);
    }

    [Fact]
    public void DiamondPickup_ReturnsDiamondCountsSavesShowsAndSounds()
    {
        scene.map.fCreateDiamondChance = 0;
        Run(1);
        // Spawned half a unit ahead of the car; three frames of driving reach it.
        Transform diamond = PoolsManager.POOL_OBJS.Spawn(PoolNames.Item_Diamond, Car.position + Vector3.forward * 0.5f, Quaternion.identity);
        Run(3);
        Assert.False(diamond.gameObject.activeSelf);
        Assert.Equal("1", PlayUI._instance.textDiamond.text);
        Assert.Contains(PoolNames.AUDIO_GETDIAMOND, PlayingClips());

        // Keeps the same save file across the reset. The second scene must then show the count of
        // 1 it reads back from that file.
        PlayerPrefs.path = PlayerPrefs.path;
        Engine.Reset();
        new SceneBuilder();
        Run(1);
        Assert.Equal("1", PlayUI._instance.textDiamond.text);
    }

    [Fact]
    public void Crash_StopsRoadCarAndEffectsThenHidesCarThenShowsPanel()
    {
        Run(1);
        CrashOffRoad();
        Assert.True(GameRunManager.bGameOver);
        Assert.All(RoleBody._instance.pss, ps => Assert.False(ps.isPlaying));
        Assert.Contains(PoolNames.AUDIO_DEADSTART, PlayingClips());
        Assert.Contains(Engine.objects, obj => obj.activeSelf && obj.name == PoolNames.EFX_DEAD);
        int nNodes = scene.map.spline.SplineNodes.Length;
        Vector3 vecCar = Car.position;
        Vector3 vecCamera = Camera.main.transform.localPosition;

        // Counting from the crash frame: the camera shakes by frame 3, and the car is still shown
        // at 14 and hidden at 15. The panel is hidden at 54 and shown at 55, and the camera is
        // back at its old local position by 75.
        Run(3);
        Assert.NotEqual(vecCamera, Camera.main.transform.localPosition);
        Run(11);
        Assert.True(Car.gameObject.activeSelf);
        Run(1);
        Assert.False(Car.gameObject.activeSelf);
        Assert.Contains(PoolNames.AUDIO_DEAD, PlayingClips());
        Run(39);
        Assert.NotEqual(vecCamera, Camera.main.transform.localPosition);
        Assert.False(PlayUI._instance.objGameOver.activeSelf);
        Run(1);
        Assert.True(PlayUI._instance.objGameOver.activeSelf);
        Run(20);
        Assert.Equal(vecCamera, Camera.main.transform.localPosition);
        // Through all of this the road keeps its node count and the car stays where it crashed.
        Assert.Equal(nNodes, scene.map.spline.SplineNodes.Length);
        Assert.Equal(vecCar, Car.position);
    }

    [Fact]
    public void Restart_HidesPanelRebuildsRoadAndCarDrivesAgain()
    {
        Run(1);
        CrashOffRoad();
        // Sixty frames is past frame 55, when the crash test sees the panel appear.
        Run(60);
        scene.ClickRestart();
        Assert.False(PlayUI._instance.objGameOver.activeSelf);
        Assert.True(Car.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, Car.position);
        // The rebuilt road starts five units behind the car's reset position at the origin.
        Assert.Equal(new Vector3(0, 0, -5), scene.map.spline.SplineNodes[0].transform.position);
        Run(20);
        Assert.False(GameRunManager.bGameOver);
        Assert.True(Car.position.z > 1.5f);
    }

    [Fact]
    public void CarColours_IndexGivesItsColoursOtherIndexKeepsThem()
    {
        GameRunManager.nChoiceCarIndex = 3;
        Run(1);
        RoleBody body = RoleBody._instance;
        Assert.Equal(body.colorTrailEFXs[3], body.trail.colorGradient.colorKeys[0].color);
        Assert.All(body.pss, ps => Assert.Equal(body.colorSmokePSEFXs[3], ps.main.startColor));
        GameRunManager.nChoiceCarIndex = 7;
        // Switching to index 7 and calling again leaves the trail and smoke colours as set for
        // index 3.
        body.ChangeCarEFXColor();
        Assert.Equal(body.colorTrailEFXs[3], body.trail.colorGradient.colorKeys[0].color);
        Assert.All(body.pss, ps => Assert.Equal(body.colorSmokePSEFXs[3], ps.main.startColor));
    }

    /// <summary>
    /// Starts sounds through each route: both AudioManager calls (one with a 0.1 second delete
    /// time), an index sound, a button click and the death effect from the pool.
    /// </summary>
    void PlayEachSoundEffect()
    {
        AudioManager._instance.Spawn2DAudio(PoolNames.AUDIO_GETDIAMOND);
        AudioManager._instance.Spawn2DAudioSetDelTime(PoolNames.AUDIO_DEADSTART, 0.1f);
        scene.uiIndexSound.PlayIndexSound(1);
        scene.objRestartButton.SendMessage("OnClick");
        PoolsManager.POOL_OBJS.Spawn(PoolNames.EFX_DEAD, Vector3.zero, Quaternion.identity);
    }

    [Fact]
    public void SoundEffects_PlayAndGoBackToPoolAfterTheirTime()
    {
        Run(1);
        PlayEachSoundEffect();
        Run(1);
        // All five clips play one frame later; other clips, such as BGM, may play too.
        Assert.Subset(PlayingClips().ToHashSet(), new HashSet<string> { "GetDiamond", "DeadStart", "Swipe", "UIClick", "Boom" });
        Run(5);
        // DeadStart was given 0.1 seconds and is gone six frames in, while GetDiamond still plays.
        Assert.DoesNotContain("DeadStart", PlayingClips());
        Assert.Contains("GetDiamond", PlayingClips());
        Run(20);
        // After 20 more frames only the music and Boom are left.
        Assert.Equal(new[] { "BGM", "Boom" }, PlayingClips().OrderBy(strName => strName));
    }

    [Fact]
    public void SoundOff_NoMusicNoEffects()
    {
        // A saved value of 0 silences everything, including music started directly through
        // PlayMusic.
        PlayerPrefs.SetInt("bIsAudio", 0);
        Run(1);
        PlayEachSoundEffect();
        scene.music.PlayMusic();
        Run(1);
        Assert.Empty(PlayingClips());
    }

    [Fact]
    public void Bgm_PlaysWhenSavedOnStopsAndPlaysAgain()
    {
        Run(1);
        AudioSource bgm = AudioManager._instance.BGM;
        Assert.True(bgm.isPlaying);
        AudioManager._instance.StopBGM();
        Assert.False(bgm.isPlaying);
        AudioManager._instance.PlayBGM();
        Assert.True(bgm.isPlaying);
    }

    [Fact]
    public void Music_StartsSilentFadesInFadesOutThenStopsAndResumes()
    {
        Run(1);
        Music music = scene.music;
        AudioSource source = music.audioSource;
        music.PlayMusic();
        Assert.Same(music.MUSIC[0], source.clip);
        Assert.True(source.isPlaying && source.loop);
        // Music starts at volume 0 and only rises after AddVolume.
        Assert.Equal(0, source.volume);
        music.AddVolume();
        // Fading in takes 26 frames to reach volume 1. After MainUISoundOff, 26 frames leave it
        // playing below 0.6, and 26 more stop it.
        Run(26);
        Assert.Equal(1, source.volume, 3);
        music.MainUISoundOff();
        Run(26);
        Assert.True(source.isPlaying && source.volume < 0.6f);
        Run(26);
        Assert.False(source.isPlaying);
        music.MainUISoundOn();
        Run(26);
        Assert.True(source.isPlaying);
        Assert.Equal(1, source.volume, 3);
        // In random mode the clip can be any entry of MUSIC, not just the first.
        music.bRandomPlay = true;
        music.PlayMusic();
        Assert.Contains(source.clip, music.MUSIC);
    }

    [Fact]
    public void Music_RandomModeWithNoClipsPlaysNothing()
    {
        Run(1);
        scene.music.bRandomPlay = true;
        // With an empty clip list, random mode must start no playback at all.
        scene.music.MUSIC = new AudioClip[0];
        scene.music.PlayMusic();
        Assert.False(scene.music.audioSource.isPlaying);
    }

    [Fact]
    public void Ads_LoadShowBannerShowOnlyWhenReadyReloadAfterCloseDestroyBanner()
    {
        // AdManager is used through static members. Any ad still ready from earlier is shown
        // first, so the checks start from not ready.
        if (AdManager.IsInterstitialAdReady())
        {
            AdManager.ShowInterstitialAd();
        }
        if (AdManager.IsRewardedAdReady())
        {
            AdManager.ShowRewardedAd();
        }
        Run(1);
        ADSManager ads = scene.ads;
        // No frame has run yet, so nothing is loaded and both states become failed.
        ads.ShowInterstitial();
        ads.ShowRewardedVideo();
        Assert.Equal(ADSManager.interstitialState.failed, ads.interState);
        Assert.Equal(ADSManager.videoState.failed, ads.vidoState);
        // After 25 frames both ads are loaded. The banner appears after 500 frames in all.
        Run(25);
        Assert.True(ads.GetInterstitialReady() && ads.GetVideoReady());
        Run(475);
        Assert.True(AdManager.bBannerShown);
        ads.ShowInterstitial();
        ads.ShowRewardedVideo();
        // Showing an ad uses it up. The interstitial is ready again within 525 frames, and the
        // video within 500 more.
        Assert.False(ads.GetInterstitialReady() || ads.GetVideoReady());
        Run(525);
        Assert.True(ads.GetInterstitialReady());
        Run(500);
        Assert.True(ads.GetVideoReady());
        // Destroying the manager hides the banner.
        Object.Destroy(ads.gameObject);
        Assert.False(AdManager.bBannerShown);
    }

    [Fact]
    public void Ads_SecondManagerStaysIdle()
    {
        ADSManager second = new GameObject("ADSManager2").AddComponent<ADSManager>();
        Run(30);
        // The first manager keeps the singleton. The second stays in loading after 30 frames and
        // never shows its ads.
        Assert.Same(scene.ads, ADSManager._instance);
        scene.ads.ShowInterstitial();
        Assert.Equal(ADSManager.interstitialState.closed, scene.ads.interState);
        Assert.Equal(ADSManager.interstitialState.loading, second.interState);
        Run(480);
        // Destroying the idle second manager leaves the banner shown.
        Object.Destroy(second.gameObject);
        Assert.True(AdManager.bBannerShown);
    }
}
