using UnityEngine;

/// <summary>
/// An unseen box: hit from below it shows as a coin box and pays at once.
/// </summary>
public class HiddenBox : MonoBehaviour
{
    public void ShowBox()
    {
        Box box = Singleton<GameData>.Instance.Box.Spawn(transform.position);
        box.Type = 0;
        box.PlayerHeaderHit();
        gameObject.Recycle();
    }
}
