/*
 * Recycles the object TimeDelay seconds after each enabling, so a reused instance gets a fresh
 * timer.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
    public float TimeDelay;
    // Use this for initialization
    void OnEnable()
    {
        Invoke("Destroy", TimeDelay);
    }

    void Destroy()
    {
        gameObject.Recycle();
    }
}
