// The host's part: builds in code the scene that Unity would load for the game (camera, managers,
// pages, board, HUD, hero, map pieces as prefabs). Art is blank and nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the game's scene in code: Build makes the camera, managers, pages and HUD, and wires
/// them into GameController and the other components. MakePlayer and MakeMap then add the hero and
/// the hidden prefabs that GameData spawns from. The small helpers below (Make, Hidden, Collider,
/// Solid, Body, Walker) settle each object's parent, tag, layer, active state, collider and
/// gravity.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Solid puts map pieces on this layer, and the hero's LayerMask is built from it as 1 &lt;&lt;
    /// 8 = 256; the two values must agree.
    /// </summary>
    public const int GroundLayer = 8;
    /// <summary>
    /// PipeTop puts pipe tops on this layer, and the hero's PipeMask is 1 &lt;&lt; 9 = 512.
    /// </summary>
    public const int PipeLayer = 9;

    /// <summary>
    /// Builds the scene, with saved data under saveDir, and runs its first frame.
    /// </summary>
    public static GameController Build(string saveDir)
    {
        Engine.Reset();
        // Set before any component is added, so the managers made below already see the save
        // folder.
        Application.persistentDataPath = saveDir;

        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        Camera cam = camera.AddComponent<Camera>();
        // EnemyBullet2 starts when the right edge of the view reaches it.
        Collider(Make("Active", camera.transform, "Active"), 1, 20, 0, true).transform.localPosition = new Vector3(8, 0);

        GameObject managers = Make("Managers");
        SoundController sound = managers.AddComponent<SoundController>();
        sound.Background = managers.AddComponent<AudioSource>();
        sound.Effect = managers.AddComponent<AudioSource>();
        managers.AddComponent<GoogleAnalyticsV4>();
        PageManager pageManager = managers.AddComponent<PageManager>();
        TimeCountDown time = managers.AddComponent<TimeCountDown>();
        GameData data = managers.AddComponent<GameData>();

        // Page makes each page inactive; later code must show one of them.
        GameObject home = Page("HomePage"), stage = Page("StagePage"), game = Page("GamePage"), troll = Page("TrollPage"), modern = Page("ModernPage");
        pageManager.Pages = new List<GameObject> { home, stage, game, troll, modern };

        GameController gc = Make("GameController").AddComponent<GameController>();
        gc.Dans = new List<GameObject>();
        gc.GameCamera = cam;
        gc.GameCameraTransform = camera.transform;
        gc.MinX = 9;
        gc.HomePage = home;
        gc.SelectStatePage = stage;
        gc.SelectLevelTrollPage = troll;
        gc.SelectStateModern = modern;
        gc.MapView = Text("MapView", game);
        gc.ScoreView = Text("ScoreView", game);
        gc.CoinView = Text("CoinView", game);
        gc.LiveView = Text("LiveView", game);
        time.TimeView = Text("TimeView", game);
        // Control holds the two ETCButton children, ButtonLeft and ButtonRight.
        gc.Control = Make("Control", game.transform);
        Make("ButtonLeft", gc.Control.transform).AddComponent<ETCButton>();
        Make("ButtonRight", gc.Control.transform).AddComponent<ETCButton>();
        gc.AutoSaveAnimation = Make("AutoSave", game.transform);
        // Made with Make, not Hidden, so Pause is itself active and shows whenever GamePage does,
        // until BoardPause hides it.
        gc.Pause = Make("Pause", game.transform);
        gc.BoardPause = gc.Pause.AddComponent<BoardPause>();
        gc.BoardPause.TxtButtonHome = Text("TxtButtonHome", gc.Pause);
        gc.ContinuePage = Hidden("ContinuePage", game).AddComponent<ContinuePage>();
        gc.PopupReset = Hidden("PopupReset", game);
        gc.PageLevel = Make("PageLevel", game.transform);
        // The InputField sits on PageLevel itself; the "type" command in Program writes into its
        // text.
        gc.LevelInput = gc.PageLevel.AddComponent<InputField>();
        gc.TrollPage = troll.AddComponent<TrollPage>();
        gc.ModernPage = modern.AddComponent<ModernPage>();
        gc.ModernPage.Levels = Make("Levels", modern.transform).transform;
        // Eighty images named Level1 to Level80, all under the single Levels transform.
        for (int i = 1; i <= 80; i++)
        {
            Make("Level" + i, gc.ModernPage.Levels).AddComponent<Image>();
        }
        gc.TrolsItem = new List<TrollItem>();
        // Five troll entries, Troll1 to Troll5, each with an Image, kept in order in TrolsItem.
        for (int i = 1; i <= 5; i++)
        {
            TrollItem item = Make("Troll" + i, troll.transform).AddComponent<TrollItem>();
            item.gameObject.AddComponent<Image>();
            gc.TrolsItem.Add(item);
        }
        // Chained assignment: the troll and modern pages share the same two Sprite objects.
        gc.TrollOn = gc.ModernImgOn = new Sprite { name = "On" };
        gc.TrollOff = gc.ModernImgOff = new Sprite { name = "Off" };

        // The board's buttons below are made as Text objects, so Program.Status can read a
        // button's label with GetComponent<Text>.
        GameBoard board = Hidden("GameBoard", game).AddComponent<GameBoard>();
        gc.GameBoard = board;
        board.LifeView = Text("LifeView", board.gameObject);
        board.TimeView = Text("TimeView", board.gameObject);
        board.WorldView = Text("WorldView", board.gameObject);
        board.CoinView = Text("CoinView", board.gameObject);
        board.ScoreView = Text("ScoreView", board.gameObject);
        board.CompleteWorldView = Text("CompleteWorldView", board.gameObject);
        board.Gameover = Hidden("Gameover", board.gameObject);
        board.Complete = Hidden("Complete", board.gameObject);
        board.ButtonNext = Text("ButtonNext", board.gameObject).gameObject;
        board.ButtonNewGame = Text("ButtonNewGame", board.gameObject).gameObject;
        board.BtnBack = Text("BtnBack", board.gameObject).gameObject;

        GameObject infor = Make("Infor");
        // Infor is a top-level object that starts active; its Start hides it.
        infor.AddComponent<Infor>().TxtInfor = infor.AddComponent<Text>();

        gc.Player = MakePlayer();
        MakeMap(data);
        // The first frame runs only after the hero and map exist, so components starting in it
        // find them all.
        Engine.Frame();
        return gc;
    }

    static Player MakePlayer()
    {
        GameObject hero = Make("Player", null, "Player");
        hero.AddComponent<Rigidbody2D>().gravityScale = 3;
        Player player = hero.AddComponent<Player>();
        player._ani = hero.AddComponent<Animator>();
        GameObject body = Make("Body", hero.transform);
        // Order 5 is the hero's normal drawing order, which DrawnOverSunkHero is measured against.
        body.AddComponent<MeshRenderer>().sortingOrder = 5;
        player._aniTrans = body.transform;
        player.GroundCheck = Make("GroundCheck", hero.transform).transform;
        player.GroundCheck.localPosition = new Vector3(0, 0.5f);
        // Bottom edge = offset - height/2 = 0.45 - 0.45 = 0, so the small box spans y 0 to 0.9
        // from the hero's feet.
        player.SmallCheck = Collider(Make("SmallCheck", hero.transform, "Player"), 0.8f, 0.9f, 0.45f, false).gameObject;
        // Same rule as above: 0.9 - 0.9 = 0, so the big box spans y 0 to 1.8 and grows only
        // upward.
        player.BigCheck = Collider(Make("BigCheck", hero.transform, "Player"), 0.8f, 1.8f, 0.9f, false).gameObject;
        player.Protect = Make("Protect", hero.transform);
        player.Protect.AddComponent<Animator>();
        player.LayerMask = 1 << GroundLayer;
        player.PipeMask = 1 << PipeLayer;
        return player;
    }

    /// <summary>
    /// The pieces a map is laid with (prefabs, kept hidden) and the scene objects it places.
    /// </summary>
    static void MakeMap(GameData data)
    {
        data.Background1 = Make("Background1").AddComponent<MeshRenderer>();
        data.Background2 = Make("Background2").AddComponent<MeshRenderer>();
        data.FallTransform = Make("FallTransform").transform;
        data.SpawnTransform = Make("SpawnTransform").transform;

        // A trigger 0.4 wide and 7 tall with offset 3.5, so from the foot of the flag at y 0 up to
        // y 7.
        GameObject flag = Hidden("Finish", null, "Finish", 0.4f, 7, 3.5f);
        flag.AddComponent<Animator>();
        flag.AddComponent<Finish>().FinishImg = Make("FinishImg", flag.transform);
        Make("Coll", Make("Coll", flag.transform).transform).AddComponent<SpriteRenderer>().size = new Vector2(1, 7);
        data.FinishTrans = flag.transform;
        data.Key = Hidden("Key", null, "Key", 0.6f, 0.6f, 0).transform;
        // Tagged "Boss2" with a 1.6 square trigger lifted 0.8, so it rests on its pivot.
        data.Boss = Hidden("Boss", null, "Boss2", 1.6f, 1.6f, 0.8f).AddComponent<BossBase>();
        // The breath is a separate trigger tagged "Boss", 1.3 to the boss's left and 0.4 up.
        Collider(Make("Breath", data.Boss.transform, "Boss"), 0.8f, 0.4f, 0, true).transform.localPosition = new Vector3(-1.3f, 0.4f);
        data.May = Hidden("May", null).AddComponent<May>();
        // May's only collider is this child trigger tagged "May"; the May object itself has none.
        Collider(Make("Coll", data.May.transform, "May"), 1, 0.6f, 0, true);

        data.Firework = Hidden("Firework", null);
        data.Firework.AddComponent<DestroyParticle>().TimeDelay = 1;
        // Gravity 0 makes the bullet fly straight.
        data.PlayerBullet = Body(Hidden("PlayerBullet", null, "Untagged", 0.5f, 0.5f, 0), 0);
        data.PlayerBullet.AddComponent<PlayerBullet>();
        data.ScoreUp = Hidden("ScoreUp", null).AddComponent<Text>();
        data.CoinUp = Hidden("CoinUp", null).AddComponent<CoinUp>();
        // Trigger 0.8 by 0.3 with no gravity; Box spawns it 0.6 above a box's centre to knock up
        // what lies on top.
        data.CenterUp = Body(Hidden("CenterUp", null, "Untagged", 0.8f, 0.3f, 0), 0).AddComponent<CenterUp>();
        data.Mushroom = Walker("Mushroom", "MR").AddComponent<Mushroom>();
        // The star reuses the Mushroom component; only the prefab differs.
        data.Star = Walker("Star", "Sao").AddComponent<Mushroom>();

        // Ground is spawned at y -0.5, so with this 1-unit box its top lies at y 0, where the hero
        // stands.
        data.Ground = Solid(Hidden("Ground", null), 1, 1, 0);
        data.Ground.AddComponent<SpriteRenderer>();
        data.Coin = Hidden("Coin", null, "C", 0.6f, 0.6f, 0);
        data.Box = Solid(Hidden("Box", null), 1, 1, 0).AddComponent<Box>();
        // The box spans y -0.5 to 0.5, and this trigger covers -0.65 to -0.45, across the box's
        // bottom edge where the hero's head strikes.
        Collider(Make("S1", data.Box.transform, "S1"), 0.6f, 0.2f, 0, true).transform.localPosition = new Vector3(0, -0.55f);
        // Only a trigger and no Solid, so a hidden box is not solid until ShowBox swaps in a Box.
        data.HiddenBox = Hidden("HiddenBox", null, "HideBox", 1, 1, 0);
        data.HiddenBox.AddComponent<HiddenBox>();
        data.Mons = Walker("Mons", "Mons").AddComponent<Monster>();
        data.MonsterBase = Walker("Monster", "Monster").AddComponent<MonsterBase>();
        data.Bird = Body(Hidden("Bird", null, "Bird", 0.8f, 0.6f, 0), 0).AddComponent<Bird>();
        data.Bird2 = Body(Hidden("Bird2", null, "Bird2", 0.8f, 0.6f, 0), 0).AddComponent<Bird2>();
        // Gravity 1, so a fish launched upward slows, stops and falls back.
        data.Fish = Body(Hidden("Fish", null, "Fish", 0.8f, 0.6f, 0), 1).AddComponent<Fish>();
        data.Fire = Hidden("Fire", null, "Fire", 0.8f, 0.8f, 0.4f);
        data.Fire.AddComponent<Fire1>();
        data.Keo = Hidden("Keo", null, "Keo", 0.8f, 0.8f, 0.4f);
        data.EnemyBullet = Body(Hidden("EnemyBullet", null, "EnemyBullet", 0.5f, 0.5f, 0), 0).AddComponent<EnemyBullet>();
        data.BossBullet = Body(Hidden("BossBullet", null, "BossBullet", 0.5f, 0.5f, 0), 0);
        data.BossBullet.AddComponent<EnemyBullet>();
        data.EnemyBullet2 = Body(Hidden("EnemyBullet2", null, "EnemyBullet2", 0.5f, 0.5f, 0), 0).AddComponent<EnemyBullet2>();
        // Spawned at y -0.5, the bar spans -0.5 + 0.35 ± 0.15 = -0.3 to 0; its top is level with
        // the ground. Hidden gets no height here, so it adds no trigger.
        data.BarUpDown = Solid(Hidden("BarUpDown", null, "BarUpDown"), 1, 0.3f, 0.35f);
        data.BarUpDown.AddComponent<UpDown>();
        // The 2-tall pipe is spawned at y 1, so it spans 0 to 2.
        data.Pipe = DrawnOverSunkHero(Solid(Hidden("Pipe", null), 1, 2, 0));
        ChuiOng ong = PipeTop(data.Pipe).AddComponent<ChuiOng>();
        // A map name without "_": the pipe leads to the exit pipe of the same level.
        ong.Map = "OngRa";
        // Built like Pipe, but its top carries OtherMapPipe instead of ChuiOng.
        data.ModernPipe = DrawnOverSunkHero(Solid(Hidden("ModernPipe", null), 1, 2, 0));
        PipeTop(data.ModernPipe).AddComponent<OtherMapPipe>();
        // GameData.Build resizes this trigger to the map length plus 20, by 2.
        data.Bottom = Hidden("Bottom", null, "Bottom", 1, 1, 0);
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        // With a null parent the object stays at the scene root.
        go.transform.SetParent(parent);
        return go;
    }

    static GameObject Page(string name)
    {
        GameObject page = Make(name);
        page.SetActive(false);
        return page;
    }

    /// <summary>
    /// An object that starts hidden (a panel or a prefab), with a trigger of the given height when
    /// a height is given.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent, string tag = "Untagged", float w = 0, float h = 0, float y = 0)
    {
        // A null parent means a root object, as for the prefabs in MakeMap.
        GameObject go = Make(name, parent == null ? null : parent.transform, tag);
        go.SetActive(false);
        // Without a height there is no trigger; the width alone is ignored.
        if (h > 0) Collider(go, w, h, y, true);
        return go;
    }

    static BoxCollider2D Collider(GameObject go, float w, float h, float y, bool trigger)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        // Only the vertical offset is ever set, so every collider is centred on its object in x.
        c.offset = new Vector2(0, y);
        c.isTrigger = trigger;
        return c;
    }

    static GameObject Solid(GameObject go, float w, float h, float y)
    {
        // Ground layer plus a non-trigger box is what the hero's LayerMask matches to stand on.
        go.layer = GroundLayer;
        Collider(go, w, h, y, false);
        return go;
    }

    static GameObject Body(GameObject go, float gravity)
    {
        go.AddComponent<Rigidbody2D>().gravityScale = gravity;
        return go;
    }

    /// <summary>
    /// Walks on the ground: a solid collider to stand on and a trigger the hero touches.
    /// </summary>
    static GameObject Walker(string name, string tag)
    {
        GameObject walker = Hidden(name, null, tag, 0.8f, 0.8f, 0.4f);
        // The trigger from Hidden and this solid box have the same size; gravity 3 matches the
        // hero's.
        Collider(walker, 0.8f, 0.8f, 0.4f, false);
        return Body(walker, 3);
    }

    /// <summary>
    /// A pipe sorted above the hero's sunk order (Player.SetLayerDown: 5 - 12) and below his own,
    /// so a hero going down is drawn behind it.
    /// </summary>
    static GameObject DrawnOverSunkHero(GameObject pipe)
    {
        pipe.AddComponent<MeshRenderer>();
        ChangeSortLayer sort = pipe.AddComponent<ChangeSortLayer>();
        sort.SortLayerName = "Default";
        // Sort index 1 in the "Default" layer.
        sort.SortLayerIndex = 1;
        return pipe;
    }

    /// <summary>
    /// The trigger over a pipe's top that the down button looks for, with the hint as child 0.
    /// </summary>
    static GameObject PipeTop(GameObject pipe)
    {
        // Ong is the pipe's only child, so GameData reads its layer via GetChild(0) to restore it
        // on entry pipes.
        GameObject top = Make("Ong", pipe.transform);
        top.layer = PipeLayer;
        // The pipe top is at local y 1, so this 1-unit trigger spans 1 to 2 above it, just over
        // the pipe's mouth.
        top.transform.localPosition = new Vector3(0, 1.5f);
        Collider(top, 1, 1, 0, true);
        Make("Hint", top.transform);
        return top;
    }

    static Text Text(string name, GameObject parent)
    {
        return Make(name, parent.transform).AddComponent<Text>();
    }
}
