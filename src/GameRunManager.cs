using UnityEngine;

/// <summary>
/// The game's start: sets up the pool, the sound and the saved data, and starts and ends each run.
/// </summary>
public class GameRunManager : MonoBehaviour
{
    public static GameRunManager _instance;
    public static bool bIsSound = true;
    public static bool bGameOver;
    public static int nChoiceCarIndex;

    public Material matUseRoadNomal;
    public Material matUseRoadAlpha;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        PoolsManager._instance.InitPool();
        bIsSound = DataManager._instance.userDatas.bIsAudio;
        AudioManager._instance.InitAll();
        NewGame();
    }

    public void NewGame()
    {
        bGameOver = false;
        CreateMap._instance.MapNewGame();
        RoleController._instance.RoleControllerNewGame();
        RoleBody._instance.RoleBodyNewGame();
        // The camera starts over beside the car, or CreateMap would trim the new road from under it.
        CameraFl._instance.transform.position = RoleBody._instance.transform.position;
        RoleBody._instance.ChangeCarEFXColor();
        RoleBody._instance.PlayPsAndTrail();
        CameraFl._instance.ChangeBGAndFogColor();
        PlayUI._instance.ShowDiamond();
    }

    public static void GameOver()
    {
        bGameOver = true;
    }
}
