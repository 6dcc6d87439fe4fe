using UnityEngine;

public class TrollPage : MonoBehaviour
{
    public void UpdateMaxLevelPlayed(int level)
    {
        if (level > PlayerPrefs.GetInt("TrollMaxLevel", 1))
            PlayerPrefs.SetInt("TrollMaxLevel", level);
    }
}
