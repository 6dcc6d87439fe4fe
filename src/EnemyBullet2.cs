/*
 * Sits still when enabled; the first touch of a collider tagged "Active" starts its leftward
 * flight, and KillEnemyBullet drops it under gravity.
 */
using UnityEngine;

public class EnemyBullet2 : MonoBehaviour
{
	public bool isActive;
	private Rigidbody2D _rigd;
	// Use this for initialization
	void Awake()
	{
		_rigd = GetComponent<Rigidbody2D>();
	}

	void OnEnable()
	{
		isActive = false;
		_rigd.gravityScale = 0;
		_rigd.velocity = Vector2.zero;
	}

	void Start()
	{

	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		print(other.name);
		// isActive stops later "Active" triggers from restarting the flight, and OnEnable clears
		// it so a reused bullet waits again.
		if (!isActive && other.tag == "Active")
		{
			print("vao day");
			isActive = true;
			_rigd.gravityScale = 0;
			_rigd.velocity = new Vector2(-2, 0);
		}
	}

	public void KillEnemyBullet()
	{
		_rigd.gravityScale = 1;
		_rigd.velocity = Vector2.zero;
		_rigd.AddForce(new Vector2(0, -300));
	}
}
