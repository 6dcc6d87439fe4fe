/*
 * Whenever enabled, shows FinishImg except in GameData mode 3, where it is hidden.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
	public GameObject FinishImg;
	// Use this for initialization
	void OnEnable()
	{
		if (Singleton<GameData>.Instance == null)
			return;
		if(Singleton<GameData>.Instance.Mode == 3)
		{
			FinishImg.SetActive(false);
		}
		else
		{
			FinishImg.SetActive(true);
		}
	}

}
