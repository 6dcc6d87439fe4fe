/*
 * Runs the game session for three modes, selected by GameData.Instance.Mode: classic (1), troll
 * (2) and modern (3). It starts and restarts levels, steers the camera, keeps score, coins and
 * lives on screen, and stores progress in PlayerPrefs and in a file named "TrollMap". Each level
 * start resets the Player flags, loads tiles and the level through GameData, and puts the camera
 * back at the origin. UpdateCameraPosition then follows the player each frame, but not while the
 * player has won or is inside a pipe. A checkpoint is saved every three seconds, and the
 * troll-mode continue uses it to respawn the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class GameController : Singleton<GameController>
{
    //Reset point
    public Vector3 CheckPoint;
    public GameObject LifeView;
    public BoardPause BoardPause;
    public ContinuePage ContinuePage;
    public TrollPage TrollPage;
    public ModernPage ModernPage;
    public LayerMask MonsterGroundMask;
    public List<GameObject> Dans;
    public bool QuaMan;
    public Text MapView;
    public Text ScoreView;
    public Text CoinView;
    public Text LiveView;
    public int Score;

    public int Coin;
    public int Life;
    public GameBoard GameBoard;
    public GameObject PageLevel;
    public InputField LevelInput;
    public Player Player;
    public int CurLevel;
    public int CurState;
    public bool ChuiVao, ChuiRa;
    public string MapVao, MapRa;
    public GameObject Control;
    public GameObject HomePage;
    public GameObject Pause;
    private Transform _camTrans;
    private Vector3 _camPos;
    private Vector3 _camOldPos;

    private float _camWidth;

    /// <summary>
    /// Total rightward distance the player has moved, added up by CameraFollow. CameraFollow pans
    /// the camera only while the player is past this value.
    /// </summary>
    private float _lengthMove;
    private float _oldX;
    /// <summary>
    /// Upper x limit for CameraFollow. The camera stops tracking the player once the player reaches
    /// or passes this x.
    /// </summary>
    public float MaxLeng;
    public static bool IsTroll;
    public int NumMapTroll;
    public GameObject SelectLevelTrollPage;
    public GameObject SelectStatePage;
    public GameObject SelectStateModern;
    public GameObject PopupReset;
    public List<TrollItem> TrolsItem;
    public Sprite TrollOn;
    public Sprite TrollOff;
    public GameObject AutoSaveAnimation;
    public Sprite ModernImgOff;
    public Sprite ModernImgOn;

    public override void Awake()
    {
        base.Awake();

        // Starts the leftward limit of the camera at the camera's placed x, so play cannot scroll
        // left of the starting view.
        LengMove = GameCameraTransform.transform.position.x;
    }

    private void Start()
    {
        _camTrans = Camera.main.transform;
        _camPos = _camTrans.position;
        // Half the visible width in world units. CheckCanMoveLeft measures the left screen edge
        // with it.
        _camWidth = Camera.main.orthographicSize*Camera.main.aspect;
        Pause.SetActive(false);
        NumMapTroll = TrolsItem.Count;
        Cam_Width = GameCamera.aspect*GameCamera.orthographicSize;
        // The first checkpoint is taken three seconds after start. SavePoint then schedules the
        // next one, so the saving repeats for the whole session.
        Invoke("SaveCheckPoint", 3f);
    }

    public void SaveCheckPoint()
    {
        StartCoroutine(SavePoint());
    }

    private IEnumerator SavePoint()
    {
        // Waits until the player stands on ground during play, so a checkpoint is never stored
        // mid-jump or over a gap.
        yield return new WaitUntil(() => Player._isGrounded && Player.isPlaying);
        CheckPoint = Player.transform.position;
        print("Save pos: " + CheckPoint);
        // Scheduling again after each save keeps a three-second loop that runs without its own
        // timer.
        Invoke("SaveCheckPoint", 3f);
    }

    private void Update()
    {
        if (Player.isWin || Player.DangChuiDong) return;
        UpdateCameraPosition();
    }

    public void CreateNewLevel()
    {
        //Check troll level
        if (!IsTroll)
        {
            AutoSaveAnimation.SetActive(true);
            // Progress is saved as the level is entered, so the stored score, coins, life, state
            // and level are the ones the player has at the start of this level.
            SaveGame();
        }

        Player.isPlaying = true;
        ManagerAds.HideBanner();
        GameData.Instance.MonsterMay.Clear();
        SetCoin();
        SetLife();
        SetScore();
        Player._rigd.gravityScale = 3; //Fix after died

        Infor.Instance.gameObject.SetActive(false);
        Player.DangChuiDong = false;
        Player.BatTu = false;
        Player.isWin = false;
        Player.Protect.SetActive(false);
        TimeCountDown.Instance.StartCountDown();
        ActiveControl(true);
        Player.gameObject.SetActive(true);
        Player.OngChui = null;
        GameData.Instance.FinishTrans.gameObject.SetActive(false);
        GameData.Instance.Key.gameObject.SetActive(false);
        GameData.Instance.Boss.gameObject.SetActive(false);
        GameData.Instance.May.gameObject.SetActive(false);

        GameData.Instance.LoadTiles(CurState);
        // Tiles must be loaded for the state before its level. The camera is then reset to x = 0,
        // and the follow counters are cleared so CameraFollow starts fresh.
        GameData.Instance.LoadLevel(CurState, CurLevel);
        _camTrans.position = new Vector3(0, 0, _camTrans.position.z);
        _lengthMove = 0;
        _oldX = 0;
        _camPos = _camTrans.position;
        // The background music restarts only for a normal level start. A pipe transition keeps the
        // music that is already playing.
        if (!ChuiRa && !ChuiVao) SoundController.Instance.PlayBackgroundSound(SoundController.Instance.BgSound, true);

        if (ChuiRa && GameData.Instance.OngRas.Count > 0)
        {
            // When the player comes out of a pipe, they are placed at the first exit pipe of the
            // newly loaded level, not at the level's spawn point.
            Player.transform.position = GameData.Instance.OngRas[0].transform.position;
            ChuiRa = false;
        }
        ChuiVao = false;

        // Without a level clear the player starts small and cannot attack. Clearing a level keeps
        // the current size for the next load only.
        if (!QuaMan)
        {
            Player.IsChild = true;
            Player.CanAttack = false;
        }
        QuaMan = false;
        if (Player.IsChild)
        {
            Player.SetChild();
        }
        else
        {
            Player.SetBig();
        }
        SetMap();
    }

    /// <summary>
    /// The level number is 1-based and indexes TrolsItem at level - 1. It loads only when the item
    /// is unlocked and the GamePage could be shown.
    /// </summary>
    public void TrollLevelClick(int level)
    {
        if (level <= NumMapTroll && TrolsItem[level - 1].LevelInfor.IsOpen == 1 &&
            PageManager.Instance.ShowPage("GamePage", true))
        {
            SelectLevelTrollPage.SetActive(false);
            CreateTrollLevel(level);
        }
    }

    /// <summary>
    /// Works like CreateNewLevel but for troll maps. State 100 selects the troll tile set, coins
    /// come from the stored "TrollCoin", and nothing is saved to the classic slots.
    /// </summary>
    public void CreateTrollLevel(int level)
    {
        Player.isPlaying = true;
        CurState = 100;
        CurLevel = level;

        Coin = PlayerPrefs.GetInt("TrollCoin");
        ManagerAds.HideBanner();
        GameData.Instance.MonsterMay.Clear();
        SetCoin();
        SetLife();
        SetScore();
        Player._rigd.gravityScale = 3; //Fix after died

        Infor.Instance.gameObject.SetActive(false);
        Player.DangChuiDong = false;
        Player.BatTu = false;
        Player.isWin = false;
        Player.Protect.SetActive(false);
        TimeCountDown.Instance.StartCountDown();
        ActiveControl(true);
        Player.gameObject.SetActive(true);
        Player.OngChui = null;
        GameData.Instance.FinishTrans.gameObject.SetActive(false);
        GameData.Instance.Key.gameObject.SetActive(false);
        GameData.Instance.Boss.gameObject.SetActive(false);
        GameData.Instance.May.gameObject.SetActive(false);

        GameData.Instance.LoadTiles(CurState);
        GameData.Instance.LoadLevel(CurState, CurLevel);
        _camTrans.position = new Vector3(0, 0, _camTrans.position.z);
        _lengthMove = 0;
        _oldX = 0;
        _camPos = _camTrans.position;

        if (ChuiRa && GameData.Instance.OngRas.Count > 0)
        {
            Player.transform.position = GameData.Instance.OngRas[0].transform.position;
            ChuiRa = false;
        }
        ChuiVao = false;

        if (!QuaMan)
        {
            Player.IsChild = true;
            Player.CanAttack = false;
        }
        QuaMan = false;
        if (Player.IsChild)
        {
            Player.SetChild();
        }
        else
        {
            Player.SetBig();
        }
        SetMap();

        // After the player has watched the continue, the player respawns at the last saved
        // CheckPoint with a protection effect instead of at the level start. The flag is cleared
        // so this happens once.
        if (ContinuePage.Watched)
        {
            ContinuePage.Watched = false;
            Player.transform.position = CheckPoint;
            Player.ShowProtect(2);
        }
    }

    /// <summary>
    /// Modern maps always start with one life, zero score and the stored "ModernCoin" balance. The
    /// player keeps the current size, because QuaMan is not checked here.
    /// </summary>
    public void CreateModernMap()
    {
        Player.isPlaying = true;
        // Clears the scroll limit so UpdateCameraPosition can follow from the modern map's start.
        LengMove = 0;
        Player.isWin = false;
        Player._rigd.gravityScale = 3; //Fix after died
        Infor.Instance.gameObject.SetActive(false);
        Player.DangChuiDong = false;
        Player.BatTu = false;
        Player.isWin = false;
        Player.Protect.SetActive(false);
        TimeCountDown.Instance.StartCountDown();
        ActiveControl(true);
        Player.gameObject.SetActive(true);
        Player.OngChui = null;
        GameData.Instance.LoadModernMap(CurLevel);
        if (Player.IsChild)
        {
            Player.SetChild();
        }
        else
        {
            Player.SetBig();
        }

        Coin = PlayerPrefs.GetInt("ModernCoin", 0);
        Life = 1;
        Score = 0;
        SetCoin();
        SetLife();
        SetScore();
        SetMap();
    }


    /// <summary>
    /// CameraFollow
    /// </summary>

    private Vector3 _temposition;
    public Camera GameCamera;
    public Transform GameCameraTransform;
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;
    /// <summary>
    /// Largest camera x reached so far. The camera is never placed left of it, so the view only
    /// scrolls forward.
    /// </summary>
    public float LengMove;
    public float Cam_Width;

    private Vector3 _refV;


    //Use For Game play
    private void UpdateCameraPosition()
    {
        // The camera aims 2 units ahead of the player horizontally. The result is clamped to
        // [MinX, MaxX].
        _temposition.x = Player.Trans.position.x + 2f;
        _temposition.y = Player.Trans.position.y;
        _temposition.z = -10f;

        if (_temposition.x > MaxX)
        {
            _temposition.x = MaxX;
        }
        else if (_temposition.x < MinX)
        {
            _temposition.x = MinX;
        }

        // Near the floor the camera pins to MinY. Higher up it sits below the player by 60% of the
        // orthographic half-height. For example, with size 5 and player y 10, the camera y is 7.
        if (_temposition.y < MinY + 2.5f)
        {
            _temposition.y = MinY;
        }
        else
        {
            _temposition.y = Player.Trans.position.y - GameCamera.orthographicSize*0.6f;
        }

        // Keeps the scroll one-way. If LengMove is 10 and the player stands at x 5, the target x
        // is 7, which is raised to 10.
        if (_temposition.x < LengMove)
        {
            _temposition.x = LengMove;
        }
        GameCameraTransform.position = _temposition;
        if (GameCameraTransform.transform.position.x > LengMove)
        {
            LengMove = GameCameraTransform.transform.position.x;
        }
        Debug.DrawLine(Vector2.down, new Vector3(LengMove, -1), Color.red);
        // Parallax: each background texture shifts by the camera's x movement since the last
        // frame. Background2 moves twice as fast as Background1, which makes it look nearer.
        GameData.Instance.Background1.material.mainTextureOffset +=
            new Vector2((_camTrans.position.x - _camOldPos.x)*0.01f, 0);
        GameData.Instance.Background2.material.mainTextureOffset +=
            new Vector2((_camTrans.position.x - _camOldPos.x)*0.02f, 0);
        _camOldPos = _camTrans.position;
    }


    // use for Load Level
    public void CameraFollow()
    {
        if (Player.Trans.position.x > _lengthMove)
        {
            if (Player.Trans.position.x < MaxLeng)
            {
                _camPos.x = Player.Trans.position.x;
            }
        }
        _camTrans.position = Vector3.Lerp(_camTrans.position, _camPos, 0.005f);
        // Only forward movement is added up. Backward steps leave _oldX unchanged, so moving back
        // and forth is not counted twice.
        float movex = Player.Trans.position.x - _oldX;
        if (movex > 0)
        {
            _lengthMove += movex;
            _oldX = Player.Trans.position.x;
        }
        GameData.Instance.Background1.material.mainTextureOffset +=
            new Vector2((_camTrans.position.x - _camOldPos.x)*0.01f, 0);
        GameData.Instance.Background2.material.mainTextureOffset +=
            new Vector2((_camTrans.position.x - _camOldPos.x)*0.02f, 0);
        _camOldPos = _camTrans.position;
    }

    public bool CheckCanMoveLeft()
    {
        // The player may move left only while more than one unit inside the left screen edge. For
        // example, a camera at x 10 with a half-width of 8 has its edge at 2, so the player's x
        // must be above 3.
        return Player.Trans.position.x > _camTrans.position.x - _camWidth + 1;
    }


    public void ButtonGoClick()
    {
        SoundController.Instance.PlayerSound(SoundController.Instance.Click);
        Time.timeScale = 1;
        string level = LevelInput.text;
        // Expects the first two characters of the input to be digits: the state, then the level.
        // "34" loads state 3, level 4.
        CurLevel = Convert.ToInt32(level[1].ToString());
        CurState = Convert.ToInt32(level[0].ToString());
        CreateNewLevel();
        PageLevel.SetActive(false);
    }

    public void PlayerLive(int life)
    {
        Life += life;
    }

    public int PlayerLive()
    {
        return Life;
    }

    public void SaveTrollLive()
    {
        // Lowers the stored troll lives for the current level by one. A level with no stored value
        // counts as 3, so the first call stores 2.
        PlayerPrefs.SetInt("TrollLive" + CurLevel, (PlayerPrefs.GetInt("TrollLive" + CurLevel, 3) - 1));
    }

    /// <summary>
    /// Moves CurLevel and CurState forward to the next map for the current mode. IsHoanTat is set
    /// when a mode's last map has been passed.
    /// </summary>
    public void SetNext()
    {
        int mode = GameData.Instance.Mode;

        CurLevel++;

        if (mode == 1)
        {
            // Classic has four levels in each of eight states. After state 8 level 4, the next
            // state is 9, so IsHoanTat is set and the game wraps to state 1.
            if (CurLevel > 4)
            {
                CurLevel = 1;
                CurState++;
                if (CurState > 8)
                {
                    IsHoanTat = true;
                    print("Hoan tat classic map");
                    CurState = 1;
                }
            }

            //Update Map 2
            if (CurLevel == 2 && CurState == 2)
            {
                CurLevel = 3;
            }
                //Update Map4
            else if (CurLevel == 2 && CurState == 7)
            {
                CurLevel = 3;
            }
        }
        else if (mode == 2)
        {
            TrollPage.UpdateMaxLevelPlayed(CurLevel);
            // A troll run is complete once CurLevel reaches NumMapTroll. Unlike classic and
            // modern, CurLevel does not wrap here.
            if (CurLevel >= NumMapTroll)
            {
                IsHoanTat = true;
                print("Hoan tat troll map");
            }
        }
        else if (mode == 3)
        {
            ModernPage.UpdateMaxLevelPlayed(CurLevel);
            if (CurLevel > 80)
            {
                IsHoanTat = true;
                print("Hoan tat modern map");
                CurLevel = 1;
            }
        }
    }

    public void SetNextTroll()
    {
        if (CurLevel < 5)
        {
            CurLevel++;
        }
        else
        {
            CurLevel = 1;
        }
    }

    /// <summary>
    /// Every child of Control must carry an ETCButton. Setting activated turns all on-screen
    /// controls on or off together.
    /// </summary>
    public void ActiveControl(bool check)
    {
        foreach (Transform item in Control.transform)
        {
            item.GetComponent<ETCButton>().activated = check;
        }
    }

    public void ButtonStart()
    {
        PageManager.Instance.ShowPage("StagePage", true);
    }

    public void ButtonStartModern()
    {
        PageManager.Instance.ShowPage("ModernPage", true);
        GameData.Instance.Mode = 3;
        IsTroll = false;
        GoogleAnalyticsV4.instance.LogScreen("Play classic modern");
    }

    public void ButtonStartClassic()
    {
        // Nothing changes if PageManager refuses to show the GamePage.
        if (!PageManager.Instance.ShowPage("GamePage", true))
            return;
        GameData.Instance.Mode = 1;
        // Setting the flag right before LoadInforViewGameScene makes each classic start reload the
        // saved classic progress.
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        LoadInforViewGameScene();
        IsTroll = false;
        SoundController.Instance.PlayerSound(SoundController.Instance.Click);
        GameBoard.SetComplete(false);
        GoogleAnalyticsV4.instance.LogScreen("Play classic mode");
    }

    public void LoadInforViewGameScene()
    {
        // Loads only while IsFirstPlay is 1 and clears the flag at once. A fresh install defaults
        // to score 0, coins 0, lives 3, state 1, level 1.
        if (PlayerPrefs.GetInt("IsFirstPlay") == 1)
        {
            PlayerPrefs.SetInt("IsFirstPlay", 0);
            print("Load infor");
            Score = PlayerPrefs.GetInt("CScore", 0);
            Coin = PlayerPrefs.GetInt("CCoin", 0);
            Life = PlayerPrefs.GetInt("CLife", 3);
            CurLevel = PlayerPrefs.GetInt("CLevel", 1);
            CurState = PlayerPrefs.GetInt("CState", 1);
            print("CurrentLevel = " + CurLevel + " CurrentState = " + CurState);
        }
    }


    /// <summary>
    /// In classic mode, the player is asked to confirm a reset. Troll mode replays the current
    /// level. Modern mode first moves back one level, but not below 1, before replaying.
    /// </summary>
    public void ButtonReset()
    {
        if (GameData.Instance.Mode == 1)
        {
            PopupReset.SetActive(true);
        }
        else if (GameData.Instance.Mode == 2)
        {
            GameBoard.isNext = false;
            GameBoard.ButtonPlay();
        }
        else
        {
            if (CurLevel > 1)
            {
                CurLevel--;
            }
            GameBoard.isNext = false;
            GameBoard.ButtonPlay();
        }
    }

    public void ButtonResetYesClick()
    {
        // Raises the load flag so the next LoadInforViewGameScene reads the values that Reset has
        // just written.
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        PopupReset.SetActive(false);
        Reset();
        GameBoard.ButtonPlay();
    }

    /// <summary>
    /// Only the stored classic slots are overwritten. The Score, Coin, Life, CurLevel and CurState
    /// fields in memory stay as they are.
    /// </summary>
    public void Reset()
    {
        print("Reset");
        PlayerPrefs.SetInt("CScore", 0);
        PlayerPrefs.SetInt("CCoin", 0);
        PlayerPrefs.SetInt("CLife", 3);
        PlayerPrefs.SetInt("CState", 1);
        PlayerPrefs.SetInt("CLevel", 1);
    }

    public void ButtonResetNoClick()
    {
        PopupReset.SetActive(false);
    }

    public void SaveGame()
    {
        PlayerPrefs.SetInt("CScore", Score);
        PlayerPrefs.SetInt("CCoin", Coin);
        PlayerPrefs.SetInt("CLife", Life);
        PlayerPrefs.SetInt("CState", CurState);
        PlayerPrefs.SetInt("CLevel", CurLevel);
    }

    //troll
    public void ButtonStartTroll()
    {
        if (!PageManager.Instance.ShowPage("TrollPage", true))
            return;

        GameData.Instance.Mode = 2;
        ReadTrollMap();
        Score = 0;
        Coin = PlayerPrefs.GetInt("TrollCoin");

        // The stored lives key is built from whatever CurLevel holds when troll mode is opened.
        Life = PlayerPrefs.GetInt("TrollLive" + CurLevel, 3);
        SelectStatePage.SetActive(false);
        IsTroll = true;
        SoundController.Instance.PlayerSound(SoundController.Instance.Click);
        GoogleAnalyticsV4.instance.LogScreen("Play classic troll");
    }


    public void ButtonQuitSeleteState()
    {
        PageManager.Instance.ShowPage("HomePage", true);
    }

    public void ButtonQuitSelectLevelTroll()
    {
        PageManager.Instance.ShowPage("StagePage", true);
    }

    public void ButtonQuitSelectLevelModern()
    {
        PageManager.Instance.ShowPage("StagePage", true);
    }

    public void ButtonPause()
    {
        // Pausing is ignored while the info panel is shown, after a win, or during a pipe
        // transition.
        if (Infor.Instance.gameObject.activeInHierarchy || Player.isWin || Player.DangChuiDong) return;

        ManagerAds.ShowFull();

        SoundController.Instance.PlayerSound(SoundController.Instance.Click);
        // A time scale of 0 freezes physics and all time-based updates until something sets it
        // back to 1.
        Time.timeScale = 0;
        Pause.SetActive(true);
        if (GameData.Instance.Mode == 1)
        {
            BoardPause.TxtButtonHome.text = "BACK TO SELECT MODE";
        }
        else if (GameData.Instance.Mode == 2)
        {
            BoardPause.TxtButtonHome.text = "BACH TO SELECT LEVEL";
        }
        else if (GameData.Instance.Mode == 3)
        {
            BoardPause.TxtButtonHome.text = "BACH TO SELECT LEVEL";
        }
    }

    public bool IsHoanTat;

    /// <summary>
    /// Marks the level as cleared so the next level keeps the player's size. It disables the
    /// controls and passes Infor whether this was state 8 or later.
    /// </summary>
    public void NextState()
    {
        QuaMan = true;
        ActiveControl(false);
        Infor.Instance.Log(CurState >= 8);
    }

    /// <summary>
    /// Past state 8 the menu is shown instead of loading a level. Otherwise play starts at level 1
    /// of the next state.
    /// </summary>
    public void ViewNextState()
    {
        CurState++;
        if (CurState > 8)
        {
            Infor.Instance.ShowMenu();
        }
        else
        {
            CurLevel = 1;
            CreateNewLevel();
        }
    }

    public void SetScore()
    {
        // In classic and troll modes, 15000 points buy one life, at most once per call. For
        // example, 31000 points become 16000 plus one life.
        if (GameData.Instance.Mode == 1 || GameData.Instance.Mode == 2)
        {
            if (Score >= 15000)
            {
                Life++;
                SaveLife();
                SetLife();
                Score -= 15000;
            }
        }
        ScoreView.text = Score.ToString();
    }

    public void SetLife()
    {
        LiveView.text = Life.ToString();
    }

    public void SetCoin()
    {
        // Only classic mode trades coins: 100 coins buy one life, once per call, so 230 coins
        // become 130 plus one life. The new life is written to the classic slot.
        if (GameData.Instance.Mode == 1)
        {
            if (Coin >= 100)
            {
                Life++;
                Coin = Coin - 100;
                SaveLife();
                SetLife();
            }
        }
        CoinView.text = Coin.ToString();
    }

    public void SetMap()
    {
        if (GameData.Instance.Mode == 1)
        {
            MapView.text = CurState + " - " + CurLevel;
        }
        if (GameData.Instance.Mode == 2)
        {
            MapView.text = "Tr  " + CurLevel;
        }

        if (GameData.Instance.Mode == 3)
        {
            MapView.text = "LV " + CurLevel;
        }
    }

    public void PlayerHitCoin()
    {
        // Troll and modern coins are stored right away. Classic coins are stored only when
        // SaveGame runs at the next level start.
        Coin++;
        if (GameData.Instance.Mode == 3)
        {
            PlayerPrefs.SetInt("ModernCoin", Coin);
        }
        if (GameData.Instance.Mode == 2)
        {
            PlayerPrefs.SetInt("TrollCoin", Coin);
        }

        SetCoin();
        SoundController.Instance.PlayerSound(SoundController.Instance.HitCoin);
    }

    public bool CheckMapTroll()
    {
        return false;
    }

    public void ButtonQuitGameClick()
    {
        Application.Quit();
    }


    /// <summary>
    /// Always writes to the classic "CLife" slot, whichever mode is active.
    /// </summary>
    public void SaveLife()
    {
        print("luu mang = " + Life);
        PlayerPrefs.SetInt("CLife", Life);
    }

    public void SaveTrollMap()
    {
        // Stores one unlock flag per troll item, in item order: 1 means unlocked.
        List<int> trollMap = new List<int>();
        for (int i = 0; i < NumMapTroll; i++)
        {
            trollMap.Add(TrolsItem[i].LevelInfor.IsOpen);
        }
        ReadWriteFile.Save(trollMap, "TrollMap");
    }

    public void ReadTrollMap()
    {
        List<int> myList = ReadWriteFile.Read<List<int>>("TrollMap");
        if (myList == null)
        {
            // Without a saved file, only the first of five troll levels starts unlocked, and that
            // default is written to disk.
            myList = new List<int> { 1, 0, 0, 0, 0 };
            ReadWriteFile.Save(myList, "TrollMap");
        }
        // A shorter saved list is padded with locked entries so every item in TrolsItem has a
        // flag.
        if (myList.Count < NumMapTroll)
        {
            int startIndex = myList.Count;
            for (int i = startIndex - 1; i < NumMapTroll; i++)
            {
                myList.Add(0);
            }
            ReadWriteFile.Save(myList, "TrollMap");
        }
        // Copies each flag to its item and shows the matching on or off sprite.
        for (int i = 0; i < NumMapTroll; i++)
        {
            TrolsItem[i].LevelInfor.IsOpen = myList[i];
            if (myList[i] == 1)
            {
                TrolsItem[i].GetComponent<Image>().sprite = TrollOn;
            }
            else
            {
                TrolsItem[i].GetComponent<Image>().sprite = TrollOff;
            }
        }
    }

    public void CheckSaveTrollMap()
    {
        // CurLevel is 1-based, so TrolsItem[CurLevel] is the next level. Clearing troll level 2
        // unlocks item index 2, which is level 3. After the last level there is nothing to unlock.
        if (IsTroll && CurLevel < NumMapTroll)
        {
            TrolsItem[CurLevel].LevelInfor.IsOpen = 1;
            SaveTrollMap();
        }
    }

    public void SelectStateBack()
    {
        PageManager.Instance.ShowPage("HomePage", true);
    }
};
