/*
 * Aims and fires an enemy's attack at a target when the controller asks, either as a direct melee
 * hit or as a launched projectile. One cooldown counts down in Update and gates both kinds. Each
 * attack resets the cooldown to attackSpeed and raises the animator's attack flag, which the next
 * Update clears. Ranged attacks lead the target by its NavMeshAgent velocity, and bombers reserve
 * a landing spot through Projectile's shared list.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour 
{
	public bool melee = true;
	public float attackSpeed = 3f;
	/// <summary>
	/// Starting at 1 delays the first attack by one second after spawn.
	/// </summary>
	private float attackTime = 1f;

	public Rigidbody projectile;
	public float projectileSpeed;
	public Transform projectileStart;

	private bool bomber;
	private Animator animator;

	void Start()
	{
		animator = GetComponentInChildren<Animator>();

		if(projectile != null)
		{
			bomber = projectile.GetComponent<Projectile>().bomb;
		}
	}

	void Update()
	{
		attackTime -= Time.deltaTime;

		animator.SetBool("attack", false);
	}

	public void MakeAttack(Transform target)
	{
		if(target == null || (!melee && projectileStart == null))
		{
			Debug.Log("Error - Can't attack");
			return;
		}

		transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));

		// Only feeds the debug line below.
		Vector3 ahead = target.forward * target.GetComponentInParent<NavMeshAgent>().velocity.magnitude + target.position;
		Debug.DrawLine(transform.position, ahead, Color.yellow);

		if(melee)
		{
			if(attackTime <= 0f)
			{
				// melee hit animation
				animator.SetBool("attack", true);

				target.transform.root.GetComponent<TakeDamage>().TakeDmg(1);
				attackTime = attackSpeed;
			}
		}
		else
		{
			if(attackTime <= 0f)
			{
				// projectile calculations
				float distance = (target.transform.position - transform.position).magnitude;
				// Flight time estimate: 10 units at projectileSpeed 5 gives 2 s, so a target
				// moving at (1,0,0) is aimed 2 units ahead.
				float lifeTime = distance / projectileSpeed;

				Vector3 destination = target.position + lifeTime * target.transform.root.GetComponent<NavMeshAgent>().velocity;
				Debug.DrawLine(transform.position, destination, Color.yellow);

				if(bomber)
				{
					// Keeps the search and reservation on bombLocations under the same lock that
					// Projectile.OnDestroy uses to release spots.
					lock(Projectile.bombLocations)
					{
						destination = Projectile.FindBombDestination (destination, projectile.GetComponent<Projectile> ().radius);
						float horizontalDist = Vector3.Distance(projectileStart.position, destination);
						// Time to fall from flyingHeight under a gravity of 9.81. With 0.5 this is
						// about 0.32 s, and the launch speed is the horizontal distance divided by
						// that time.
						float verticalDist = Mathf.Sqrt(2 * GetComponent<EnemyMoving>().flyingHeight / 9.81f);
						
						Rigidbody rocket = Instantiate (projectile, projectileStart.position, Quaternion.Euler(destination)) as Rigidbody;
						rocket.transform.LookAt (new Vector3 (destination.x, target.position.y, destination.z));
						rocket.GetComponent<Projectile> ().location = destination;
						
						rocket.GetComponent<Projectile> ().shooter = gameObject;
						rocket.velocity = rocket.transform.forward * (horizontalDist / verticalDist);
					}

				}
				else
				{
					// instantiate projectile
					Rigidbody rocket = Instantiate (projectile, projectileStart.position, Quaternion.Euler(destination)) as Rigidbody;
					rocket.transform.LookAt (new Vector3 (destination.x, target.root.position.y, destination.z));
					rocket.GetComponent<Projectile>().shooter = gameObject;
					rocket.velocity = rocket.transform.forward * projectileSpeed;
				}

				attackTime = attackSpeed;
				animator.SetBool("attack", true);
			}
		}
	}
}
