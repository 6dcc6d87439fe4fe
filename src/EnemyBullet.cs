/*
 * On each enable it flies left at 2 units per second without gravity; KillEnemyBullet turns
 * gravity on and pushes it down.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{


	private Rigidbody2D _rigd;
	// Use this for initialization
	void Awake ()
	{
		_rigd = GetComponent<Rigidbody2D>();
	}

	void OnEnable()
	{
		_rigd.gravityScale = 0;
		_rigd.velocity = new Vector2(-2, 0);
		GetComponent<BoxCollider2D>().enabled = true;
	}

	public void KillEnemyBullet()
	{
		_rigd.gravityScale = 1;
		_rigd.velocity = Vector2.zero;
		_rigd.AddForce(new Vector2(0, -300));
	}
}
