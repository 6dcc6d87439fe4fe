using UnityEngine;

/// <summary>
/// A level button of the troll page; its click is GameController.TrollLevelClick(level).
/// </summary>
public class TrollItem : MonoBehaviour
{
    public LevelInfor LevelInfor = new LevelInfor();
}
