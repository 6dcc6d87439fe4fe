using UnityEngine;

/// <summary>
/// Moves its object up to Distance above where it started and back, at Speed units a second.
/// </summary>
public class UpDown : MonoBehaviour
{
    public float Distance = 2;
    public float Speed = 1;
    private float _startY;
    private float _direction = 1;

    protected void Start()
    {
        _startY = transform.position.y;
    }

    protected void Update()
    {
        Vector3 pos = transform.position;
        pos.y += _direction * Speed * Time.deltaTime;
        if (pos.y > _startY + Distance || pos.y < _startY)
            _direction = -_direction;
        transform.position = pos;
    }
}
