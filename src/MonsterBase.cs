using UnityEngine;

/// <summary>
/// A walking enemy: walks at Speed, turns back at walls, and scores when killed.
/// </summary>
public class MonsterBase : MonoBehaviour
{
    public float Speed = 1;
    protected Rigidbody2D _rigd;
    private float _direction = 1;

    void Awake()
    {
        _rigd = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        _direction = 1;
        _rigd.velocity = Vector2.zero;
    }

    void FixedUpdate()
    {
        // A stop (no x speed, as before the first step too) turns it round, so it starts left.
        if (_rigd.velocity.x == 0)
            _direction = -_direction;
        _rigd.velocity = new Vector2(_direction * Speed, _rigd.velocity.y);
    }

    public void KillMonsterMode1()
    {
        Singleton<GameData>.Instance.CreateScoreUp(transform.position, 100, false);
        gameObject.Recycle();
    }
}
