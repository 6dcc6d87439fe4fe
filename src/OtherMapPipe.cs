using UnityEngine;

/// <summary>
/// A modern-mode pipe: entering one takes the hero to GameData.FallTransform, exiting to
/// GameData.SpawnTransform.
/// </summary>
public class OtherMapPipe : MonoBehaviour
{
    public PipeType Type;
}
