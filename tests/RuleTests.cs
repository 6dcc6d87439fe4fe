/*
 * Calls GameController methods directly, not through clicks, to pin down the rules the job tests
 * rest on. Theories set Data.Mode and the counters, call one method and compare the results. Facts
 * play briefly where a rule needs a running level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: level order, lives for coins and points, level codes, pipe map
/// names, damage, flag points, saved troll levels, board labels and saved classic runs.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// In mode 1, 1 - 4 goes to 2 - 1, and 8 - 4 goes to 1 - 1 with IsHoanTat set. In states 2 and
    /// 7, level 1 goes to 3. Mode 2 keeps the state and counts the level up, with 5 done. Mode 3
    /// goes 79 to 80 and wraps 80 to 1 as done.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 4, 2, 1, false)]
    [InlineData(1, 8, 4, 1, 1, true)]
    [InlineData(1, 2, 1, 2, 3, false)]
    [InlineData(1, 7, 1, 7, 3, false)]
    [InlineData(2, 100, 4, 100, 5, true)]
    [InlineData(2, 100, 3, 100, 4, false)]
    [InlineData(3, 1, 80, 1, 1, true)]
    [InlineData(3, 1, 79, 1, 80, false)]
    public void SetNextGoesToTheNextLevel(int mode, int state, int level, int nextState, int nextLevel, bool done)
    {
        Data.Mode = mode;
        Gc.CurState = state;
        Gc.CurLevel = level;
        Gc.SetNext();
        Assert.Equal(nextState, Gc.CurState);
        Assert.Equal(nextLevel, Gc.CurLevel);
        Assert.Equal(done, Gc.IsHoanTat);
    }

    [Theory]
    [InlineData(1, true, true)]
    [InlineData(2, false, true)]
    [InlineData(3, false, false)]
    public void CoinsAndPointsBuyALifePerMode(int mode, bool forCoins, bool forPoints)
    {
        // In mode 1, 100 coins buy a life and the view shows 0 after. In modes 1 and 2, 15000
        // points buy a life and reset Score to 0. Mode 3 buys neither.
        Data.Mode = mode;
        Gc.Life = 3;
        Gc.Coin = 100;
        Gc.SetCoin();
        Assert.Equal(forCoins ? 4 : 3, Gc.Life);
        Assert.Equal(forCoins ? "0" : "100", Gc.CoinView.text);
        Gc.Score = 15000;
        Gc.SetScore();
        Assert.Equal(3 + (forCoins ? 1 : 0) + (forPoints ? 1 : 0), Gc.Life);
        Assert.Equal(forPoints ? 0 : 15000, Gc.Score);
    }

    [Fact]
    public void ALevelCodeIsStateThenLevelAndNeedsTwoDigits()
    {
        PlayClassic();
        // 84 reads as state 8, level 4; a one-digit code has no second character and throws.
        Gc.LevelInput.text = "84";
        Gc.ButtonGoClick();
        Assert.Equal("8 - 4", Gc.MapView.text);
        Gc.LevelInput.text = "5";
        Assert.Throws<IndexOutOfRangeException>(() => Gc.ButtonGoClick());
    }

    [Fact]
    public void APipeToANamedLevelGoesToThatStateAndLevel()
    {
        PlayClassic();
        // A pipe whose Map is level5_3 loads 5 - 3 and puts the hero at x = 2.
        Data.Pipe.Spawn(new Vector3(4, 1)).GetComponentInChildren<ChuiOng>().Map = "level5_3";
        Put(4, 2);
        Do("wait 10\nclick Player ButtonDownDown\nwait 80");
        Assert.Equal("5 - 3", Gc.MapView.text);
        Assert.Equal(2, Hero.transform.position.x);
    }

    [Fact]
    public void DamageShrinksABigHeroAndCostsASmallOneALife()
    {
        PlayClassic();
        // A hit while big makes the hero small and protected, and a hit while protected costs
        // nothing. With BatTu set a hit costs nothing either. Only a small, unprotected hero
        // without BatTu loses a life and stops playing.
        Hero.SetBig();
        Hero.KillPlayer();
        Assert.True(Hero.IsChild && Hero.isProtected);
        Hero.KillPlayer();
        Assert.Equal(3, Gc.Life);
        Hero.isProtected = false;
        Hero.BatTu = true;
        Hero.KillPlayer();
        Assert.Equal(3, Gc.Life);
        Hero.BatTu = false;
        Hero.KillPlayer();
        Assert.Equal(2, Gc.Life);
        Assert.False(Hero.isPlaying);
    }

    [Theory]
    [InlineData(0.5f, 100)]
    [InlineData(3.5f, 600)]
    [InlineData(6.5f, 5000)]
    public void TheFlagPaysByTheHeightItIsTouchedAt(float height, int points)
    {
        PlayClassic();
        Put(Data.FinishTrans.position.x, height);
        Do("wait 2");
        Assert.Equal(points + 300, Gc.Score);
    }

    [Fact]
    public void TrollLevelsStartWithTheFirstOpenAndKeepWhatIsSaved()
    {
        // With no TrollMap, ReadTrollMap writes five entries with the first open. A saved list of
        // two is padded to at least five. Each item's sprite follows its entry, TrollOn for 1 and
        // TrollOff for 0.
        Gc.ReadTrollMap();
        Assert.Equal(new List<int> { 1, 0, 0, 0, 0 }, ReadWriteFile.Read<List<int>>("TrollMap"));
        ReadWriteFile.Save(new List<int> { 1, 1 }, "TrollMap");
        Gc.ReadTrollMap();
        Assert.Equal(new[] { 1, 1, 0, 0, 0 }, Gc.TrolsItem.ConvertAll(t => t.LevelInfor.IsOpen));
        Assert.True(ReadWriteFile.Read<List<int>>("TrollMap").Count >= 5);
        ReadWriteFile.Save(new List<int> { 1, 0, 1, 0, 0 }, "TrollMap");
        Gc.ReadTrollMap();
        Assert.Equal(Gc.TrollOn, Gc.TrolsItem[2].GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(Gc.TrollOff, Gc.TrolsItem[1].GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void TheBoardNamesItsButtonsByModeAndFirstPlay()
    {
        Do("click GameController ButtonStartTroll\nclick GameController TrollLevelClick 1");
        // In troll mode the board names the world Troll and offers RESTART and SELECT LEVEL.
        Gc.GameBoard.UpdateInfor();
        Assert.Contains("World Troll  - 1 |", Board());
        Assert.Contains("<<RESTART>> <<SELECT LEVEL", Board());
    }

    [Fact]
    public void AClassicRunIsSavedLoadedOnceAndReset()
    {
        Gc.Score = 500;
        Gc.Coin = 20;
        Gc.Life = 5;
        Gc.CurState = 6;
        Gc.CurLevel = 3;
        Gc.SaveGame();
        Restart();
        // With IsFirstPlay at 1, LoadInforViewGameScene loads the saved run. The second call
        // leaves Score at 0, so it reloads only once the pref is set again. After Reset the loaded
        // run is 0 points, 0 coins, 3 lives and 1 - 1.
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        Gc.LoadInforViewGameScene();
        Assert.Equal(new[] { 500, 20, 5, 6, 3 }, new[] { Gc.Score, Gc.Coin, Gc.Life, Gc.CurState, Gc.CurLevel });
        Gc.Score = 0;
        Gc.LoadInforViewGameScene();
        Assert.Equal(0, Gc.Score);
        Gc.Reset();
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        Gc.LoadInforViewGameScene();
        Assert.Equal(new[] { 0, 0, 3, 1, 1 }, new[] { Gc.Score, Gc.Coin, Gc.Life, Gc.CurState, Gc.CurLevel });
    }

    [Fact]
    public void TheCheckpointIsTakenOnlyWhileStandingInPlay()
    {
        // Before Play, 200 waits leave CheckPoint at zero. After a walk right and a stop, it is
        // set past x = 3 at ground height.
        Do("wait 200");
        Assert.Equal(Vector3.zero, Gc.CheckPoint);
        PlayClassic();
        Do("hold RightArrow 40\nwait 150");
        Assert.True(Gc.CheckPoint.x > 3);
        Assert.Equal(0, Gc.CheckPoint.y, 2);
    }
}
