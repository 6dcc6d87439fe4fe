using UnityEngine;
using DG.Tweening;

/// <summary>
/// An item out of a box (a mushroom, Type 2 for a life, or a star): it rises out of the box, then
/// walks and turns back at walls.
/// </summary>
public class Mushroom : MonoBehaviour
{
    public bool _isMove;
    public int Type;
    public float Speed = 2;
    private Rigidbody2D _rigd;
    private float _direction = -1;

    void Awake()
    {
        _rigd = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        _isMove = false;
        _direction = -1;
        _rigd.gravityScale = 0;
        _rigd.velocity = Vector2.zero;
        transform.DOMoveY(transform.position.y + 1, 0.5f).OnComplete(() =>
        {
            _isMove = true;
            _rigd.gravityScale = 3;
        });
    }

    void FixedUpdate()
    {
        if (!_isMove)
            return;
        // A stop (no x speed, as before the first step too) turns it round, so it starts right.
        if (_rigd.velocity.x == 0)
            _direction = -_direction;
        _rigd.velocity = new Vector2(_direction * Speed, _rigd.velocity.y);
    }
}
