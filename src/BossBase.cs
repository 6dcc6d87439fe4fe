using UnityEngine;

/// <summary>
/// The boss: it takes Life stomps, then dies.
/// </summary>
public class BossBase : MonoBehaviour
{
    public int Life = 3;
    private int _life;

    void OnEnable()
    {
        _life = Life;
    }

    /// <summary>
    /// True when the stomp hurt the boss; a dead boss takes no more.
    /// </summary>
    public bool AttackBoss()
    {
        if (_life <= 0)
            return false;
        _life--;
        if (_life == 0)
        {
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, 5000, false);
            gameObject.SetActive(false);
        }
        return true;
    }
}
