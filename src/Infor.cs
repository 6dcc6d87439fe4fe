using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world-cleared panel shown after a key; it goes on to the next world by itself.
/// </summary>
public class Infor : Singleton<Infor>
{
    public Text TxtInfor;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Log(bool isLast)
    {
        gameObject.SetActive(true);
        TxtInfor.text = isLast ? "ALL WORLDS CLEAR" : "WORLD " + Singleton<GameController>.Instance.CurState + " CLEAR";
        Invoke("GoNext", 3f);
    }

    void GoNext()
    {
        Singleton<GameController>.Instance.ViewNextState();
    }

    public void ShowMenu()
    {
        gameObject.SetActive(false);
        Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
        SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound);
        PageManager.Instance.ShowPage("HomePage");
    }
}
