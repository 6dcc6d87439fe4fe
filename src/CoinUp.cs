/*
 * Recycles its own object whenever EndAnimation is called.
 */
using UnityEngine;

public class CoinUp : MonoBehaviour
{

    public void EndAnimation()
    {
        gameObject.Recycle();
    }
}
