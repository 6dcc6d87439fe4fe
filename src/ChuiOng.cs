using UnityEngine;

/// <summary>
/// Registers itself on the player while overlapping, unless OngRa is set.
/// </summary>
public class ChuiOng : MonoBehaviour
{
	public bool OngRa;
	public string Map;
	public bool OngNgang;
	// Use this for initialization
	void OnEnable()
	{
		// Child 0 must exist; it starts hidden each time the object is enabled.
		transform.GetChild(0).gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(!OngRa && coll.tag == "Player")
		{
			Singleton<GameController>.Instance.Player.OngChui = this;
		}
	}

	/// <summary>
	/// Clears the player's reference on exit, when it still points at this pipe.
	/// </summary>
	void OnTriggerExit2D(Collider2D coll)
	{
		if (!OngRa && coll.tag == "Player" && Singleton<GameController>.Instance.Player.OngChui == this)
		{
			Singleton<GameController>.Instance.Player.OngChui = null;
		}
	}
}
