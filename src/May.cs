using UnityEngine;

/// <summary>
/// The cloud rider: throws a monster every few seconds until stomped. Its collider is a child.
/// </summary>
public class May : MonoBehaviour
{
    public bool _live;

    void OnEnable()
    {
        _live = true;
        InvokeRepeating("Throw", 2f, 3f);
    }

    void OnDisable()
    {
        CancelInvoke("Throw");
    }

    void Throw()
    {
        Monster monster = Singleton<GameData>.Instance.Mons.Spawn(transform.position);
        Singleton<GameData>.Instance.MonsterMay.Add(monster.gameObject);
    }

    public void KillMay()
    {
        if (!_live)
            return;
        _live = false;
        Singleton<GameData>.Instance.CreateScoreUp(transform.position, 1000, false);
        gameObject.SetActive(false);
    }
}
