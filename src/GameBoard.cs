/*
 * Runs the end-of-round panel for GameData modes 1, 2 and 3: it labels buttons, picks the
 * game-over or complete view, fills the stat texts and sends button presses to GameController.
 * SetGameover freezes the player and, in modes 2 and 3, opens ContinuePage when an ad is ready or
 * enough coins are saved; otherwise ShowGameOver runs 2.5 seconds later. ShowGameOver and
 * SetComplete both finish through UpdateInfor, which activates the panel, and GameData.ResetAll.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBoard : MonoBehaviour
{
	public const string IsFirstPlayGame = "IsFirstPlayGame";   // '0' = false  | '1' = true
	/// <summary>
	/// Set by SetComplete and cleared by ShowGameOver; in mode 2 ButtonPlay advances the troll
	/// level only when it is true.
	/// </summary>
	public bool isNext;
	public Text LifeView;
	public Text TimeView;
	public Text WorldView;
	public Text CoinView;
	public Text ScoreView;
	public Text CompleteWorldView;
	public GameObject Gameover;
	public GameObject Complete;
	public GameObject ButtonNext;
	public GameObject ButtonNewGame;
	public GameObject BtnBack;

	/// <summary>
	/// Incremented by each mode 2 game over; under GameController.IsTroll, UpdateInfor shows a
	/// full-screen ad only once it reaches 3, then resets it.
	/// </summary>
	private int quangCaoCount;

	public void OnEnable()
	{
		if (Singleton<GameData>.Instance.Mode == 1)
		{
			// GetInt returns 0 for a key never written, so before any play the new-game button is
			// hidden and the main button reads NEW GAME.
			if(PlayerPrefs.GetInt(IsFirstPlayGame) == 0)
			{
				ButtonNewGame.SetActive(false);
				ButtonNext.GetComponentInChildren<Text>().text = "NEW GAME>>";
			}
			else
			{
				ButtonNewGame.SetActive(true);
				ButtonNext.GetComponentInChildren<Text>().text = "CONTINUE>>";
			}
			BtnBack.GetComponentInChildren<Text>().text = "<<SELECT MODE";
			ButtonNewGame.GetComponentInChildren<Text>().text = "<<NEW GAME>>";
		}
		else
		{
			BtnBack.GetComponentInChildren<Text>().text = "<<SELECT LEVEL";
			ButtonNewGame.GetComponentInChildren<Text>().text = "<<RESTART>>";
		}
	}
	
	public void ButtonBack()
	{
		SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound);
		SoundController.Instance.PlayerSound(SoundController.Instance.Click);
		// The player is hidden and the panel closed only if the stage page actually opened.
		if(PageManager.Instance.ShowPage("StagePage"))
		{
			Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
			GameoverToHome();
		}
	}

	public void ButtonPlay()
	{
		// Marks that a game was started, so the next mode 1 board offers CONTINUE.
		PlayerPrefs.SetInt(IsFirstPlayGame, 1);
		Singleton<GameController>.Instance.ChuiRa = false;
		Singleton<GameController>.Instance.LoadInforViewGameScene();
		SoundController.Instance.PlayerSound(SoundController.Instance.Click);
		if (Singleton<GameData>.Instance.Mode == 1)
		{
			Singleton<GameController>.Instance.CreateNewLevel();
		}
		else if (Singleton<GameData>.Instance.Mode == 2)
		{
			// Only a win advances the troll level; after a loss CurLevel is replayed.
			if(isNext)
			{
				Singleton<GameController>.Instance.SetNextTroll();
			}
			Singleton<GameController>.Instance.CreateTrollLevel(Singleton<GameController>.Instance.CurLevel);
			SoundController.Instance.PlayBackgroundSound(SoundController.Instance.BgSound);
		}
		else if(Singleton<GameData>.Instance.Mode == 3)
		{
			Singleton<GameController>.Instance.CreateModernMap();
		}
		gameObject.SetActive(false);
	}

	public void SetGameover()
	{
		Singleton<GameController>.Instance.Player.isPlaying = false;
		Singleton<GameController>.Instance.ActiveControl(false);
		Singleton<GameController>.Instance.Player.BigCheck.SetActive(false);
		Singleton<GameController>.Instance.Player.SmallCheck.SetActive(false);
		Singleton<GameController>.Instance.Player._rigd.velocity = Vector2.zero;
		Singleton<GameController>.Instance.Player._rigd.AddForce(new Vector2(0, 200));
		if(Singleton<GameData>.Instance.Mode == 3)
		{
			// Continuing needs a ready ad or at least ContinuePage.NumCoin of the mode's own saved
			// coins, ModernCoin here and TrollCoin in mode 2.
			if(UnityEngine.Advertisements.Advertisement.IsReady() || PlayerPrefs.GetInt("ModernCoin") >= ContinuePage.NumCoin)
			{
				Singleton<GameController>.Instance.ContinuePage.Show();
			}
			else
			{
				Invoke("ShowGameOver", 2.5f);
			}
		}
		else if(Singleton<GameData>.Instance.Mode == 2)
		{
			if (UnityEngine.Advertisements.Advertisement.IsReady() || PlayerPrefs.GetInt("TrollCoin") >= ContinuePage.NumCoin)
			{
				Singleton<GameController>.Instance.ContinuePage.Show();
			}
			else
			{
				Invoke("ShowGameOver", 2.5f);
			}
		}
		else
		{
			Invoke("ShowGameOver", 2.5f);
		}
	}
	
	public void ShowGameOver()
	{
		isNext = false;
		UpdateInfor(true);
		if(Singleton<GameData>.Instance.Mode == 3)
		{
			// Mode 3 shows the complete view with RESTART instead of the game-over view;
			// ButtonNewGame ends up hidden since Mode is 3 in this branch.
			ButtonNext.SetActive(true);
			ButtonNewGame.SetActive(Singleton<GameData>.Instance.Mode == 1);
			Gameover.SetActive(false);
			Complete.SetActive(true);
			ButtonNext.GetComponentInChildren<Text>().text = "RESTART>>";
		}
		else
		{
			if(Singleton<GameData>.Instance.Mode == 2)
			{
				quangCaoCount++;
				// Lives are saved per level, e.g. key TrollLive4 when CurLevel is 4.
				PlayerPrefs.SetInt("TrollLive" + Singleton<GameController>.Instance.CurLevel, Singleton<GameController>.Instance.PlayerLive());
				ButtonNext.GetComponentInChildren<Text>().text = "RESTART>>";
			}
			// Mode 2 always gets the complete view with a restart; other modes get it only while
			// lives remain.
			if (Singleton<GameController>.Instance.PlayerLive() > 0 || Singleton<GameData>.Instance.Mode == 2)
			{
				ButtonNext.SetActive(true);
				ButtonNewGame.SetActive(!GameController.IsTroll);
				Gameover.SetActive(false);
				Complete.SetActive(true);
			}
			else
			{
				// With no lives left, progress returns to world 1-1 and AutoBackHome runs in 3
				// seconds unless GameoverToHome cancels it.
				Singleton<GameController>.Instance.Reset();
				Gameover.SetActive(true);
				Complete.SetActive(false);
				Singleton<GameController>.Instance.CurLevel = 1;
				Singleton<GameController>.Instance.CurState = 1;
				PlayerPrefs.SetInt("IsFirstPlay", 1);
				Singleton<GameController>.Instance.Reset();
				Invoke("AutoBackHome", 3);
			}
		}
		Singleton<GameData>.Instance.ResetAll();
		ManagerAds.ShowBanner();
		SoundController.Instance.PlayBackgroundSound(SoundController.Instance.Gameover, false);
	}

	public void GameoverToHome()
	{
		SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound);
		SoundController.Instance.PlayerSound(SoundController.Instance.Click);
		// Stops a pending AutoBackHome from firing after the player has already left.
		CancelInvoke("AutoBackHome");
		Gameover.SetActive(false);
		Complete.SetActive(false);
		gameObject.SetActive(false);
		PageManager.Instance.ShowPage("StagePage");
	}
	
	public void AutoBackHome()
	{
		SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound);
		Singleton<GameController>.Instance.LoadInforViewGameScene();
		Singleton<GameController>.Instance.CreateNewLevel();
		gameObject.SetActive(false);
	}

	public void SetComplete(bool isnext)
	{
		// Mode 3 always advances through SetNext; other modes advance only when isnext is true and
		// GameController.IsTroll is false.
		if (Singleton<GameData>.Instance.Mode == 3)
		{
			SoundController.Instance.PlayBackgroundSound(SoundController.Instance.GameWin, false);
			Singleton<GameController>.Instance.SetNext();
			Gameover.SetActive(false);
			Complete.SetActive(true);
			ButtonNext.GetComponentInChildren<Text>().text = "NEXT>>";
			ButtonNewGame.SetActive(true);
			ButtonNewGame.GetComponentInChildren<Text>().text = "RESTART";
		}
		else
		{
			ButtonNewGame.SetActive(true);
			ButtonNewGame.GetComponentInChildren<Text>().text = "RESTART";
			isNext = isnext;
			if (isnext)
			{
				if (!GameController.IsTroll)
				{
					Singleton<GameController>.Instance.SetNext();
				}
				SoundController.Instance.PlayBackgroundSound(SoundController.Instance.GameWin, false);
			}
			Gameover.SetActive(false);
			Complete.SetActive(true);
			if (GameController.IsTroll)
			{
				// In troll mode NEXT is hidden once CurLevel reaches NumMapTroll.
				ButtonNext.SetActive(Singleton<GameController>.Instance.CurLevel < Singleton<GameController>.Instance.NumMapTroll);
				if (isnext) SoundController.Instance.PlayBackgroundSound(SoundController.Instance.GameWin, false);
				ButtonNext.GetComponentInChildren<Text>().text = "NEXT>>";
			}
			if (Singleton<GameData>.Instance.Mode == 1)
			{
				Singleton<GameController>.Instance.SaveGame();
			}
			ButtonNext.GetComponentInChildren<Text>().text = "NEXT>>";
		}
		Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
		// isnext is passed as showAds, so full-screen ads are considered only when advancing.
		UpdateInfor(isnext);
		Singleton<GameData>.Instance.ResetAll();
	}
	
	public void UpdateInfor(bool showAds = false)
	{
		if (showAds)
		{
			// Outside troll mode every showAds call shows a full-screen ad; in troll mode it waits
			// for the third counted game over.
			if (!GameController.IsTroll)
			{
				ManagerAds.ShowFull();
			}
			else
			{
				if (quangCaoCount >= 3)
				{
					quangCaoCount = 0;
					ManagerAds.ShowFull();
				}
			}
		}
		gameObject.SetActive(true);
		ScoreView.text = Singleton<GameController>.Instance.Score.ToString();
		// Coins are zero-padded to six digits, e.g. 42 shows as X000042.
		CoinView.text = "X" + Singleton<GameController>.Instance.Coin.ToString("000000");
		LifeView.text = "X" + Singleton<GameController>.Instance.Life;
		TimeView.text = TimeCountDown.Instance.GameTime.ToString();
		if (Singleton<GameData>.Instance.Mode == 1)
		{
			// Only mode 1 shows CurState as the world; modes 2 and 3 show a fixed label before
			// CurLevel.
			WorldView.text = string.Format("World\n{0} - {1}", Singleton<GameController>.Instance.CurState, Singleton<GameController>.Instance.CurLevel);
		}
		else if (Singleton<GameData>.Instance.Mode == 2)
		{
			WorldView.text = string.Format("World\n{0} - {1}", "Troll ", Singleton<GameController>.Instance.CurLevel);
		}
		else if (Singleton<GameData>.Instance.Mode == 3)
		{
			WorldView.text = string.Format("World\n{0} - {1}", "Level ", Singleton<GameController>.Instance.CurLevel);
		}

		if (Singleton<GameData>.Instance.Mode == 1)
		{
			CompleteWorldView.text = string.Format("World {0} - {1}", Singleton<GameController>.Instance.CurState, Singleton<GameController>.Instance.CurLevel);
		}
		else if (Singleton<GameData>.Instance.Mode == 2)
		{
			CompleteWorldView.text = string.Format("World {0} - {1}", "Troll ", Singleton<GameController>.Instance.CurLevel);
		}
		else if (Singleton<GameData>.Instance.Mode == 3)
		{
			CompleteWorldView.text = string.Format("World {0}- {1}", "Level ", Singleton<GameController>.Instance.CurLevel);
		}
	}
}
