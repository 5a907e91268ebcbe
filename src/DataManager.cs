using UnityEngine;

public class UserDatas
{
    public bool bIsAudio = true;
    public int nDiamond;
}

/// <summary>
/// The player's saved data, read from PlayerPrefs on Awake and written by SaveData.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager _instance;
    public UserDatas userDatas = new UserDatas();

    void Awake()
    {
        _instance = this;
        userDatas.bIsAudio = PlayerPrefs.GetInt("bIsAudio", 1) == 1;
        userDatas.nDiamond = PlayerPrefs.GetInt("nDiamond", 0);
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("bIsAudio", userDatas.bIsAudio ? 1 : 0);
        PlayerPrefs.SetInt("nDiamond", userDatas.nDiamond);
        PlayerPrefs.Save();
    }
}
