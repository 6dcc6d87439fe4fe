using UnityEngine;

/// <summary>
/// One of the hero's renderers with the sorting order it started with.
/// </summary>
public class PlayerMesh
{
    public int DefaultOrder;
    public MeshRenderer Mesh;
}
