using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause board: resume, or leave to the select page that TxtButtonHome names.
/// </summary>
public class BoardPause : MonoBehaviour
{
    public Text TxtButtonHome;

    public void ButtonResumeClick()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void ButtonHomeClick()
    {
        ButtonResumeClick();
        Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
        Singleton<GameData>.Instance.ResetAll();
        SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound);
        int mode = Singleton<GameData>.Instance.Mode;
        PageManager.Instance.ShowPage(mode == 1 ? "StagePage" : mode == 2 ? "TrollPage" : "ModernPage");
    }
}
