/*
 * Rotates the fish to face its direction of travel, recycles it at a "Bottom" trigger and awards
 * FishScore once when killed.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
    public Vector3 _oldPos;
    public Vector3 _angle;
    public bool _live;
    // Use this for initialization
    void OnEnable()
    {
        _live = true;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Heading comes from the movement since last frame; moving from (0,0) to (1,1) gives 45
        // degrees.
        _angle.z = Mathf.Atan2(transform.position.y - _oldPos.y, transform.position.x - _oldPos.x) * Mathf.Rad2Deg;
        // Atan2 also gives zero when the fish has not moved, and then the previous rotation is
        // kept.
        if (_angle.z != 0)
        {
            transform.eulerAngles = _angle;
        }
        _oldPos = transform.position;
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Bottom")
        {
            gameObject.Recycle();
        }
    }

    public void KillMonster()
    {
        if (_live)
        {
            _live = false;
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.FishScore, false);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
}
