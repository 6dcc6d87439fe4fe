/*
 * Applies SortLayerName and SortLayerIndex to the MeshRenderer on this object and on every
 * descendant, once in Start.
 */
using UnityEngine;

public class ChangeSortLayer : MonoBehaviour
{
	public string SortLayerName;
	public int SortLayerIndex;
	// Use this for initialization
	void Start()
	{
		MeshRenderer me = GetComponent<MeshRenderer>();
		if (me != null)
		{
			me.sortingLayerName = SortLayerName;
			me.sortingOrder = SortLayerIndex;
		}
		Change(transform);
	}

	void Change(Transform trans)
	{
		// Recursion reaches all depths, and a child without a MeshRenderer is still searched.
		foreach (Transform tran in trans)
		{
			MeshRenderer me = tran.GetComponent<MeshRenderer>();
			if (me != null)
			{
				me.sortingLayerName = SortLayerName;
				me.sortingOrder = SortLayerIndex;
			}
			Change(tran);
		}
	}
}
