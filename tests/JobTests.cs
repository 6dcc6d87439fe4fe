/*
 * Plays whole jobs the way a user would, feeding command lines through Do: the menus, the classic,
 * troll and modern modes, pipes, flags, deaths, pause, reset, level codes and paid continues. Each
 * test starts from a new scene over its own save folder. A test that calls Restart builds a second
 * scene over that same folder, so whatever the first run saved shows up in the second. Positions,
 * counts and texts are asserted after runs of waits and key holds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the start, played as a user would.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void MenusGoBetweenPagesAndQuit()
    {
        // Each page change is checked right after its click. Start opens the state page, and both
        // its Back and quit buttons return home; the home quit button sets Application.isQuitting.
        Do("wait 1\nclick GameController ButtonStart");
        Assert.True(Gc.SelectStatePage.activeSelf);
        Do("click GameController SelectStateBack");
        Assert.True(Gc.HomePage.activeSelf);
        Do("click GameController ButtonStart\nclick GameController ButtonQuitSeleteState");
        Assert.True(Gc.HomePage.activeSelf && !Gc.SelectStatePage.activeSelf);
        Do("click GameController ButtonQuitGameClick");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void ClassicStartsAtOneOneWithThreeLivesAndTimeRunning()
    {
        // On a new save the board offers only NEW GAME. After playing, a Restart on the same
        // folder offers CONTINUE as well, so starting a classic run leaves something in the saved
        // data that the next run reads.
        Do("click GameController ButtonStartClassic");
        Assert.Contains("buttons: NEW GAME>>", Board());
        Do("click GameBoard ButtonPlay\nwait 60");
        Assert.Equal("1 - 1", Gc.MapView.text);
        Assert.Equal("3", Gc.LiveView.text);
        // Sixty waits after Play take the clock one below the 300 it holds while paused in
        // PauseStopsTimeAndResumesOrGoesHome.
        Assert.Equal(299, TimeCountDown.Instance.GameTime);
        Restart();
        Do("click GameController ButtonStartClassic");
        Assert.Contains("buttons: CONTINUE>> <<NEW GAME>>", Board());
    }

    [Fact]
    public void PlayingWalksJumpsAndPaysCoins()
    {
        PlayClassic();
        // Holding right for 70 steps carries the hero past x = 7 and collects two coins at 100
        // points each. The jump at x = 10 then adds one more coin and 200 more points, for 3 coins
        // and 400.
        Do("hold RightArrow 70");
        Assert.True(Hero.transform.position.x > 7);
        Assert.Equal(2, Gc.Coin);
        Assert.Equal(200, Gc.Score);
        // Put zeroes the velocity, and the short wait lets physics run before Space is pressed, as
        // in every jump here.
        Put(10, 0);
        Do("wait 5\npress Space\nwait 40");
        Assert.Equal(3, Gc.Coin);
        Assert.Equal(400, Gc.Score);
    }

    [Fact]
    public void TheFlagScoresShowsNextAndSavesProgress()
    {
        PlayClassic();
        // The jump at x = 14 is the same one that PlayTests shows leaves the hero big. Put at 32
        // is just short of the goal, and the long wait lets the finish run until the board shows
        // the next level.
        Put(14, 0);
        Do("wait 5\npress Space\nwait 60\nhold RightArrow 100");
        Put(32, 0);
        Do("hold RightArrow 20\nwait 400");
        Assert.Contains("World 1 - 2 | score 1397", Board());
        Do("click GameBoard ButtonPlay");
        Assert.Equal("1 - 2", Gc.MapView.text);
        Assert.False(Hero.IsChild);
        // Going by level code starts the hero small again, while passing the flag kept him big.
        Do("type 12\nclick GameController ButtonGoClick");
        Assert.True(Hero.IsChild);
        // After Restart, continuing the classic run opens 1 - 2, so passing the flag saved the
        // progress.
        Restart();
        Do("click GameController ButtonStartClassic\nclick GameBoard ButtonPlay");
        Assert.Equal("1 - 2", Gc.MapView.text);
    }

    [Fact]
    public void TheKeyOfAFourthLevelGoesToTheNextWorld()
    {
        PlayClassic();
        // Code 14 loads the fourth level of world 1, whose goal is found through Data.Key.
        // Touching it shows the world-clear board, and after more waiting 2 - 1 is loaded.
        Do("type 14\nclick GameController ButtonGoClick");
        int key = (int)Data.Key.position.x;
        Put(key - 2, 0);
        Do("hold RightArrow 30\nwait 200");
        Assert.Contains("Infor WORLD 1 CLEAR]", Board());
        Do("wait 200");
        Assert.Equal("2 - 1", Gc.MapView.text);
    }

    [Fact]
    public void ThePipeTakesTheHeroToTheExitPipe()
    {
        PlayClassic();
        // From (19, 2) the down press starts the pipe trip. During it the hero's mesh sorts below
        // the renderer on the parent of Hero.OngChui, and after it he is playing again near x =
        // 29. A second down press at the exit leaves DangChuiDong false.
        Put(19, 2);
        Do("wait 10\nclick Player ButtonDownDown\nwait 10");
        Assert.True(Hero.PlayerMeshs[0].Mesh.sortingOrder < Hero.OngChui.transform.parent.GetComponent<MeshRenderer>().sortingOrder);
        Do("wait 70");
        Assert.Equal(29, Hero.transform.position.x, 1);
        Assert.True(Hero.isPlaying);
        Do("wait 10\nclick Player ButtonDownDown");
        Assert.False(Hero.DangChuiDong);
    }

    [Fact]
    public void DyingCostsALifeAndTheLastShowsGameOver()
    {
        PlayClassic();
        // From (24, 1) the hero falls below y = -10 and the board shows one life fewer. With Life
        // forced to 1, a monster at x = 4 kills the replayed hero, which gives GAME OVER and later
        // a new run at 1 - 1 with three lives.
        Put(24, 1);
        Do("wait 200");
        Assert.Contains("lives X2", Board());
        Assert.True(Hero.transform.position.y < -10);
        Gc.Life = 1;
        Do("click GameBoard ButtonPlay");
        // Play after a death puts the hero back at ground height, y = 0.
        Assert.Equal(0, Hero.transform.position.y, 2);
        Data.Mons.Spawn(new Vector3(4, 0));
        Do("wait 200");
        Assert.Contains("GAME OVER", Board());
        Do("wait 200");
        Assert.Equal("1 - 1", Gc.MapView.text);
        Assert.Equal(3, Gc.Life);
    }

    [Fact]
    public void PauseStopsTimeAndResumesOrGoesHome()
    {
        PlayClassic();
        // While paused the clock stays at 300 through 100 waits, and after resuming, 60 waits take
        // it to 299. Leaving from the pause menu must also put Time.timeScale back at 1.
        Do("click GameController ButtonPause\nwait 100");
        Assert.Equal(300, TimeCountDown.Instance.GameTime);
        Assert.Equal("BACK TO SELECT MODE", Gc.BoardPause.TxtButtonHome.text);
        Do("click BoardPause ButtonResumeClick\nwait 60");
        Assert.Equal(299, TimeCountDown.Instance.GameTime);
        Do("click GameController ButtonPause\nclick BoardPause ButtonHomeClick");
        Assert.True(Gc.SelectStatePage.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResetStartsTheClassicRunAgain()
    {
        PlayClassic();
        // Code 31 moves to 3 - 1 first so the reset has something to undo. No only closes the
        // popup; Yes returns to 1 - 1 and stores 1 in the CState pref.
        Do("type 31\nclick GameController ButtonGoClick");
        Do("click GameController ButtonReset\nclick GameController ButtonResetNoClick");
        Assert.False(Gc.PopupReset.activeSelf);
        Do("click GameController ButtonReset\nclick GameController ButtonResetYesClick");
        Assert.Equal("1 - 1", Gc.MapView.text);
        Assert.Equal(1, PlayerPrefs.GetInt("CState"));
    }

    [Fact]
    public void ALevelByCodeLoadsThatLevel()
    {
        PlayClassic();
        // After the walk right, code 31 loads 3 - 1 with the hero back near its start, so the left
        // hold keeps him below x = 1.5.
        Do("hold RightArrow 150\ntype 31\nclick GameController ButtonGoClick\nhold LeftArrow 40");
        Assert.Equal("3 - 1", Gc.MapView.text);
        Assert.True(Hero.transform.position.x < 1.5f);
    }

    [Fact]
    public void TrollOpensTheNextLevelWhenOneIsCleared()
    {
        // On a new save level 2 is locked, so clicking it leaves the level page up. Once level 1
        // is cleared and the program restarted, the same click plays level 2.
        Do("click GameController ButtonStartTroll\nclick GameController TrollLevelClick 2");
        Assert.True(Gc.SelectLevelTrollPage.activeSelf);
        Do("click GameController TrollLevelClick 1");
        Assert.Equal("Tr  1", Gc.MapView.text);
        // One unit before the finish, so a short hold reaches it.
        Put(FlagX() - 1, 0);
        Do("hold RightArrow 20\nwait 400");
        Assert.Contains("buttons: NEXT>>", Board());
        Restart();
        Do("click GameController ButtonStartTroll\nclick GameController TrollLevelClick 2");
        Assert.Equal("Tr  2", Gc.MapView.text);
    }

    [Fact]
    public void ContinuePaysCoinsAndReplaysFromTheCheckpoint()
    {
        // The pref holds exactly ContinuePage.NumCoin, so one paid continue spends it down to 0.
        // At the second death there are too few coins, the continue page stays shut, and the
        // RESTART board follows.
        PlayerPrefs.SetInt("TrollCoin", ContinuePage.NumCoin);
        Do("click GameController ButtonStartTroll\nclick GameController TrollLevelClick 1\nwait 200");
        // The 200 waits let the checkpoint be taken, since it is set only while standing in play.
        Vector3 checkPoint = Gc.CheckPoint;
        Hero.KillPlayer();
        Assert.True(Gc.ContinuePage.gameObject.activeSelf);
        Do("click ContinuePage ButtonCoinClick");
        Assert.Equal(0, PlayerPrefs.GetInt("TrollCoin"));
        Assert.Equal(checkPoint.x, Hero.transform.position.x);
        Assert.True(Hero.isProtected);
        // The paid continue leaves the hero protected, and a protected hero takes no damage, so
        // the flag is cleared for the second KillPlayer to count.
        Hero.isProtected = false;
        Hero.KillPlayer();
        Assert.False(Gc.ContinuePage.gameObject.activeSelf);
        Do("wait 150");
        Assert.Contains("RESTART>>", Board());
    }

    [Fact]
    public void ModernPlaysAPickedLevelItsPipesAndNext()
    {
        // Modern level 2 cannot be picked yet, so the click leaves the hero inactive.
        Do("click GameController ButtonStartModern\nclick ModernPage LevelClick 2");
        Assert.False(Gc.Player.gameObject.activeSelf);
        Do("click ModernPage LevelClick 1");
        Assert.Equal("LV 1", Gc.MapView.text);
        // The pipe at Data.SpawnTransform leads to Data.FallTransform.
        Put(Data.SpawnTransform.position.x, 2);
        Do("wait 10\nclick Player ButtonDownDown\nwait 250");
        Assert.Equal(Data.FallTransform.position.x, Hero.transform.position.x, 1);
        Put(FlagX() - 1, 0);
        // Reset after a clear replays LV 1, while Play on the board after a clear moves on to LV
        // 2.
        Do("hold RightArrow 20\nwait 400\nclick GameController ButtonReset");
        Assert.Equal("LV 1", Gc.MapView.text);
        Put(FlagX() - 1, 0);
        Do("hold RightArrow 20\nwait 400\nclick GameBoard ButtonPlay");
        Assert.Equal("LV 2", Gc.MapView.text);
    }

    [Fact]
    public void AModernContinueMovesOnAndLeavesTrollAsItWas()
    {
        PlayerPrefs.SetInt("ModernCoin", ContinuePage.NumCoin);
        // Troll mode is opened and left first, so the test checks that a modern continue and clear
        // leave it unchanged. The TrollMap file keeps only level 1 open, and the troll level then
        // starts unprotected.
        Do("click GameController ButtonStartTroll\nclick GameController ButtonQuitSelectLevelTroll\nclick GameController ButtonStartModern\nclick ModernPage LevelClick 1\nwait 200");
        Hero.KillPlayer();
        Do("click ContinuePage ButtonCoinClick\nhold RightArrow 30");
        Assert.True(Hero.transform.position.x > 3);
        // The modern continue puts the hero back on the ground at y = 0, where he can walk on.
        Assert.Equal(0, Hero.transform.position.y, 2);
        Put(FlagX() - 1, 0);
        Do("hold RightArrow 20\nwait 400");
        Assert.Equal(new List<int> { 1, 0, 0, 0, 0 }, ReadWriteFile.Read<List<int>>("TrollMap"));
        Do("click GameBoard ButtonBack\nclick GameController ButtonStartTroll\nclick GameController TrollLevelClick 1");
        Assert.False(Hero.isProtected);
    }

    [Fact]
    public void TheHeroDiesWhenTheTimeRunsOut()
    {
        PlayClassic();
        // With two seconds left, the clock runs out within 250 waits, which costs one life.
        TimeCountDown.Instance.GameTime = 2;
        Do("wait 250");
        Assert.Equal(2, Gc.Life);
        Assert.Contains("lives X2", Board());
    }

    /// <summary>
    /// The finish's x, which the clear tests aim the hero at.
    /// </summary>
    float FlagX()
    {
        return Data.FinishTrans.position.x;
    }
}
