using UnityEngine;

/// <summary>
/// The hero's shot: kills the "Mons" it hits, and is gone after LifeTime. Once recycled it leaves
/// GameController.Dans, so the hero may shoot again.
/// </summary>
public class PlayerBullet : MonoBehaviour
{
    public float LifeTime = 1.5f;

    void OnEnable()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Invoke("Remove", LifeTime);
    }

    void OnDisable()
    {
        CancelInvoke("Remove");
        Singleton<GameController>.Instance.Dans.Remove(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Mons")
        {
            other.GetComponent<Monster>().BulletKillMonster();
            Remove();
        }
    }

    void Remove()
    {
        gameObject.Recycle();
    }
}
