/*
 * Shows the saved diamond count and the game over panel, and restarts by hiding the panel before
 * GameRunManager begins a new run.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour
{
    public static PlayUI _instance;
    public Text textDiamond;
    public GameObject objGameOver;

    void Awake()
    {
        _instance = this;
    }

    public void ShowDiamond()
    {
        textDiamond.text = DataManager._instance.userDatas.nDiamond.ToString();
    }

    public void ShowUIGameOver()
    {
        objGameOver.SetActive(true);
    }

    /// <summary>
    /// The game over panel's restart button.
    /// </summary>
    public void OnClickRestart()
    {
        objGameOver.SetActive(false);
        GameRunManager._instance.NewGame();
    }
}
