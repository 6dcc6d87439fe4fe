using UnityEngine;

public class Fire1 : UpDown
{

	// Use this for initialization
	new void Start () {
		
	}
	
	// Update is called once per frame
	new void Update () {
		
	}
}
