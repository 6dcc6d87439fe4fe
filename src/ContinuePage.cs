using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Offered on a death in modes 2 and 3: pay NumCoin saved coins or watch an ad to replay the
/// level, or decline to the game-over board.
/// </summary>
public class ContinuePage : MonoBehaviour
{
    public const int NumCoin = 10;
    public bool Watched;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ButtonCoinClick()
    {
        string key = Singleton<GameData>.Instance.Mode == 2 ? "TrollCoin" : "ModernCoin";
        int coin = PlayerPrefs.GetInt(key);
        if (coin < NumCoin)
            return;
        PlayerPrefs.SetInt(key, coin - NumCoin);
        Continue();
    }

    public void ButtonWatchClick()
    {
        if (Advertisement.IsReady())
            Continue();
    }

    public void ButtonNoClick()
    {
        gameObject.SetActive(false);
        Singleton<GameController>.Instance.GameBoard.ShowGameOver();
    }

    void Continue()
    {
        gameObject.SetActive(false);
        GameController controller = Singleton<GameController>.Instance;
        if (Singleton<GameData>.Instance.Mode == 2)
        {
            Watched = true;
            controller.CreateTrollLevel(controller.CurLevel);
        }
        else
        {
            controller.CreateModernMap();
        }
    }
}
