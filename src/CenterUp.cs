/*
 * Moves this object up 0.56 units over 0.2 seconds with DOTween and then recycles it. Any collider
 * tagged "C" that it touches meanwhile spawns coin and 100-point score effects and is recycled.
 */
using UnityEngine;
using DG.Tweening;

public class CenterUp : MonoBehaviour
{

    public void Active()
    {
        transform.DOLocalMoveY(transform.localPosition.y + 0.56f, 0.2f).OnComplete(() =>
        {
            gameObject.Recycle();
        });
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "C")
        {
            Singleton<GameData>.Instance.CreateCoinUp(other.transform.position);
            Singleton<GameData>.Instance.CreateScoreUp(other.transform.position, 100, true);
            other.Recycle();
        }
    }
}
