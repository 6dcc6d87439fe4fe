using UnityEngine;

/// <summary>
/// A box the hero hits from below. Type 0 pays a coin, 1 is a brick that a big hero breaks, 2
/// gives a mushroom, 3 a 1UP mushroom, 4 a star; a box that gave its item is Used.
/// </summary>
public class Box : MonoBehaviour
{
    public const int Used = 5;
    public int Type;

    public void PlayerHeaderHit()
    {
        GameData data = Singleton<GameData>.Instance;
        Player player = Singleton<GameController>.Instance.Player;
        player.HitDone();
        // The bump knocks up whatever lies on the box.
        data.CenterUp.Spawn(transform.position + new Vector3(0, 0.6f)).Active();
        if (Type == 0)
        {
            data.CreateCoinUp(transform.position + Vector3.up);
            data.CreateScoreUp(transform.position + Vector3.up, 200, true);
        }
        else if (Type == 1)
        {
            if (!player.IsChild)
            {
                data.CreateScoreUp(transform.position, 50, false);
                gameObject.Recycle();
            }
            return;
        }
        else if (Type == 4)
        {
            data.Star.Spawn(transform.position);
        }
        else if (Type != Used)
        {
            data.Mushroom.Spawn(transform.position).Type = Type == 3 ? 2 : 0;
        }
        Type = Used;
    }
}
