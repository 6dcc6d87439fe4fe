using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level timer: counts down once a second while the hero plays; at 0 the hero dies.
/// </summary>
public class TimeCountDown : Singleton<TimeCountDown>
{
    public int GameTime;
    public Text TimeView;

    public void StartCountDown()
    {
        GameTime = 300;
        TimeView.text = GameTime.ToString();
        CancelInvoke("CountDown");
        InvokeRepeating("CountDown", 1f, 1f);
    }

    void CountDown()
    {
        Player player = Singleton<GameController>.Instance.Player;
        if (!player.isPlaying || player.isWin || !player.gameObject.activeInHierarchy)
            return;
        GameTime--;
        TimeView.text = GameTime.ToString();
        if (GameTime <= 0)
        {
            CancelInvoke("CountDown");
            player.TimeOut();
            // Running out of time kills the hero as a small hero, whatever his size or shield.
            player.BatTu = false;
            player.isProtected = false;
            player.IsChild = true;
            player.KillPlayer();
        }
    }
}
