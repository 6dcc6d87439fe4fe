using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The modern level list: levels up to the highest one reached are open; picking one plays it.
/// </summary>
public class ModernPage : MonoBehaviour
{
    // One Image a level, in order.
    public Transform Levels;

    void OnEnable()
    {
        int maxLevel = PlayerPrefs.GetInt("ModernMaxLevel", 1);
        for (int i = 0; i < Levels.childCount; i++)
        {
            Levels.GetChild(i).GetComponent<Image>().sprite = i < maxLevel ? Singleton<GameController>.Instance.ModernImgOn : Singleton<GameController>.Instance.ModernImgOff;
        }
    }

    public void UpdateMaxLevelPlayed(int level)
    {
        if (level > PlayerPrefs.GetInt("ModernMaxLevel", 1))
            PlayerPrefs.SetInt("ModernMaxLevel", level);
    }

    public void LevelClick(int level)
    {
        if (level > PlayerPrefs.GetInt("ModernMaxLevel", 1) || !PageManager.Instance.ShowPage("GamePage", true))
            return;
        Singleton<GameController>.Instance.CurLevel = level;
        Singleton<GameController>.Instance.CreateModernMap();
    }
}
