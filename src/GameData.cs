using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The game's mode, the pieces of the map and their loader, and the score pop-ups.
/// </summary>
public class GameData : Singleton<GameData>
{
    // 1 classic, 2 troll, 3 modern.
    public int Mode;
    public int FishScore = 200;

    // Scene objects that a map places and shows.
    public Transform FinishTrans;
    public Transform Key;
    public BossBase Boss;
    public May May;
    public Transform FallTransform;
    public Transform SpawnTransform;

    public List<GameObject> MonsterMay = new List<GameObject>();
    public List<ChuiOng> OngRas = new List<ChuiOng>();
    private List<int> _fishGaps = new List<int>();
    public Renderer Background1;
    public Renderer Background2;
    public Sprite TileSprite;

    // Prefabs.
    public GameObject Firework;
    public GameObject PlayerBullet;
    public Text ScoreUp;
    public CoinUp CoinUp;
    public CenterUp CenterUp;
    public Mushroom Mushroom;
    public Mushroom Star;
    public GameObject Ground;
    public GameObject Coin;
    public Box Box;
    public GameObject HiddenBox;
    public Monster Mons;
    public MonsterBase MonsterBase;
    public Bird Bird;
    public Bird2 Bird2;
    public Fish Fish;
    public GameObject Fire;
    public GameObject Keo;
    public EnemyBullet EnemyBullet;
    public EnemyBullet2 EnemyBullet2;
    public GameObject BossBullet;
    public GameObject BarUpDown;
    public GameObject Pipe;
    public GameObject ModernPipe;
    public GameObject Bottom;

    public void CreateScoreUp(Vector3 pos, int score, bool isCoin)
    {
        Singleton<GameController>.Instance.Score += score;
        Singleton<GameController>.Instance.SetScore();
        if (isCoin)
        {
            Singleton<GameController>.Instance.PlayerHitCoin();
        }
        CreateTextUp(pos, score.ToString());
    }

    public void CreateCoinUp(Vector3 pos)
    {
        CoinUp coin = CoinUp.Spawn(pos);
        coin.transform.DOMoveY(pos.y + 2, 0.4f).OnComplete(coin.EndAnimation);
    }

    public void CreateTextUp(Vector3 pos, string text)
    {
        Text textUp = ScoreUp.Spawn(pos);
        textUp.text = text;
        textUp.transform.DOMoveY(pos.y + 1, 0.5f).OnComplete(() => textUp.Recycle());
    }

    /// <summary>
    /// Readies the world's tile art; the art is not shipped, so this is a blank placeholder.
    /// </summary>
    public void LoadTiles(int state)
    {
        TileSprite = Resources.Load<Sprite>("Tiles/" + state);
    }

    /// <summary>
    /// Loads the map "level{state}_{level}"; state 100 is the troll set.
    /// </summary>
    public void LoadLevel(int state, int level)
    {
        Build(Resources.Load<TextAsset>("level" + state + "_" + level).text);
    }

    public void LoadModernMap(int level)
    {
        Build(Resources.Load<TextAsset>("modern" + level).text);
    }

    /// <summary>
    /// Returns every piece of the loaded map to its pool and hides the scene objects it placed.
    /// </summary>
    public void ResetAll()
    {
        CancelInvoke("LaunchFish");
        _fishGaps.Clear();
        foreach (GameObject prefab in new[] { Ground, Coin, Box.gameObject, HiddenBox, Mons.gameObject, MonsterBase.gameObject, Bird.gameObject, Bird2.gameObject, Fish.gameObject, Fire, Keo, EnemyBullet.gameObject, EnemyBullet2.gameObject, BossBullet, BarUpDown, Pipe, ModernPipe, Bottom, Mushroom.gameObject, Star.gameObject, PlayerBullet })
        {
            prefab.RecycleAll();
        }
        foreach (Component placed in new Component[] { FinishTrans, Key, Boss, May })
        {
            placed.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lays a map, one character a one-unit column, with ground under all but '_', 'U' and 'f':
    /// = ground, _ gap, c coin, ? coin box, # brick, m mushroom box, u 1UP box, * star box,
    /// h hidden box, g monster (Mons), k monster (Monster), v Bird, w Bird2, f Fish gap, y May, B boss,
    /// F fire, t Keo, e EnemyBullet, E EnemyBullet2, b boss bullet, U moving bar, p pipe in, o pipe
    /// out, i modern pipe in, x modern pipe out, &gt; flag, K key. The hero starts at x = 2.
    /// </summary>
    void Build(string map)
    {
        ResetAll();
        OngRas.Clear();
        Transform enter = null, exit = null;
        for (int x = 0; x < map.Length; x++)
        {
            char c = map[x];
            Vector3 ground = new Vector3(x, 0), low = new Vector3(x, 0.5f), high = new Vector3(x, 3);
            if ("_Uf".IndexOf(c) < 0)
            {
                Ground.Spawn(new Vector3(x, -0.5f)).GetComponent<SpriteRenderer>().sprite = TileSprite;
            }
            if ("?#mu*".IndexOf(c) >= 0)
            {
                Box.Spawn(high).Type = "?#mu*".IndexOf(c);
            }
            switch (c)
            {
                case 'c': Coin.Spawn(low); break;
                case 'h': HiddenBox.Spawn(high); break;
                case 'g': Mons.Spawn(ground); break;
                case 'k': MonsterBase.Spawn(ground); break;
                case 'v': Bird.Spawn(new Vector3(x, 2)); break;
                case 'w': Bird2.Spawn(new Vector3(x, 2)); break;
                case 'f': _fishGaps.Add(x); break;
                case 'F': Fire.Spawn(ground); break;
                case 't': Keo.Spawn(ground); break;
                case 'e': EnemyBullet.Spawn(low); break;
                case 'E': EnemyBullet2.Spawn(low); break;
                case 'b': BossBullet.Spawn(low); break;
                case 'U': BarUpDown.Spawn(new Vector3(x, -0.5f)); break;
                case 'y': Place(May, new Vector3(x, 5)); break;
                case 'B': Place(Boss, ground); break;
                case '>': Place(FinishTrans, ground); break;
                case 'K': Place(Key, low); break;
                case 'p':
                case 'o':
                    ChuiOng pipe = Pipe.Spawn(new Vector3(x, 1)).GetComponentInChildren<ChuiOng>();
                    pipe.OngRa = c == 'o';
                    // An exit pipe is off the pipe layer, so the down button cannot enter it.
                    pipe.gameObject.layer = pipe.OngRa ? 0 : Pipe.transform.GetChild(0).gameObject.layer;
                    if (pipe.OngRa) OngRas.Add(pipe);
                    break;
                case 'i':
                case 'x':
                    OtherMapPipe other = ModernPipe.Spawn(new Vector3(x, 1)).GetComponentInChildren<OtherMapPipe>();
                    other.Type = c == 'i' ? PipeType.enter : PipeType.exit;
                    if (c == 'i') enter = other.transform;
                    else exit = other.transform;
                    break;
            }
        }
        // Each modern pipe leads out of the other one.
        if (enter != null && exit != null)
        {
            FallTransform.position = exit.position;
            SpawnTransform.position = enter.position;
        }
        if (_fishGaps.Count > 0) InvokeRepeating("LaunchFish", 2, 3);
        Bottom.Spawn(new Vector3(map.Length / 2f, -4)).GetComponent<BoxCollider2D>().size = new Vector2(map.Length + 20, 2);
        Singleton<GameController>.Instance.Player.transform.position = new Vector3(2, 0);
        Singleton<GameController>.Instance.Player._rigd.velocity = Vector2.zero;
        Singleton<GameController>.Instance.MaxX = map.Length;
        Singleton<GameController>.Instance.MaxLeng = map.Length;
        Singleton<GameController>.Instance.LengMove = 0;
    }

    /// <summary>
    /// A fish leaps out of each fish gap, up and across, and falls back into the Bottom.
    /// </summary>
    void LaunchFish()
    {
        foreach (int x in _fishGaps)
        {
            Fish.Spawn(new Vector3(x, -2.5f)).GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 11);
        }
    }

    void Place(Component placed, Vector3 pos)
    {
        placed.transform.position = pos;
        placed.gameObject.SetActive(true);
    }
}
