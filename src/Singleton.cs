using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind scripts; Instance is set when the object awakes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance;

    public virtual void Awake()
    {
        Instance = (T)this;
    }
}
