/*
 * Names the pooled objects, effects and sounds, and holds the one shared SpawnPool stored under
 * the "objs" key. POOL_OBJS stays null until InitPool runs, so spawns and despawns in CreateMap
 * and RoleBody need that call first.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;//for POOL

public class PoolNames {
    public const string POOL = "objs";
    public const string Role_Car1 = "Car1";
    public const string Map_Road = "Rode";
    public const string Item_Diamond = "Diamond";
    public const string EFX_DEAD = "DeadEFX";
    public const string EFX_PUSHLEFT = "ps_PushLeft1";
    public const string AUDIO_DEAD = "Dead";
    public const string AUDIO_DEADSTART = "DeadStart";
    public const string AUDIO_GETDIAMOND = "GetDiamond";
    public const string UICLICK = "UIClick";
}

public class PoolsManager : MonoBehaviour
{
    public static PoolsManager _instance;
    public static SpawnPool POOL_OBJS;
    public void InitPool() {
        POOL_OBJS = PoolManager.Pools[PoolNames.POOL];
    }

    private void Awake()
    {
        _instance = this;
    }
}
