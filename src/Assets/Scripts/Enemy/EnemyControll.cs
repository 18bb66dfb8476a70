/*
 * Drives one enemy's behaviour each frame. It gets a target when the player enters its trigger
 * sphere and tracks line of sight by linecast. In range it chases or holds still and attacks;
 * otherwise it hands over to EnemyMoving for patrol. A static list of enemies lets a spotter alert
 * others within alertDistance. The alive state is saved through SaveLoad.OnSave and read back in
 * Start, where a stored 0 destroys the enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyControll : MonoBehaviour 
{
	public float viewDistance = 5f;
	public float minAttackDistance = 3f;
	public float maxAttackDistance = 5f;
	public float alertDistance = 10f;
	public Enemy_Type type;
	public bool avoidLaser;

	private bool alert;
	private Transform target;
	public bool seeTarget;
	private EnemyMoving moving;
	private EnemyAttack attack;
	public bool alive;

	/// <summary>
	/// Shared by all instances: Start adds each enemy and OnDestroy removes it.
	/// </summary>
	private static List<GameObject> enemyes = new List<GameObject>();

	void Start () 
	{
		/* Sets up enemies, finds components 
		 * puts gameobjects to the enemyes list
		 */

		GetComponent<SphereCollider>().radius = viewDistance;
		moving = GetComponent<EnemyMoving> ();
		attack = GetComponent<EnemyAttack> ();
		enemyes.Add (gameObject);
		AliveObjectsController.allObjectNames.Add(name);
		alive = true;
		Load();
	}

	void OnEnable()
	{
		SaveLoad.OnSave += new SaveLoad.SaveAction(Save);
	}
	
	void OnDisable()
	{
		SaveLoad.OnSave -= new SaveLoad.SaveAction(Save);
	}
	
	void Save(string saveName)
	{
		PlayerPrefs.SetInt (saveName + name + "alive", 1);	
	}
	
	void Load()
	{
		string saveToLoad = PlayerPrefs.GetString ("saveToLoad", "default");
		if(PlayerPrefs.GetInt (saveToLoad + name + "alive", 1) == 0)
		{
			alive = false;
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		enemyes.Remove (gameObject);
	}

	// Update is called once per frame
	void Update () 
	{
		if(!alive)
		{
			return;
		}

		if (moving.flying && Time.timeScale != 0)
		{
			moving.Fly();
		}

		if (target != null)
		{
			// check the line of sight to the target
			bool hasLosChanged = seeTarget;
			RaycastHit hit;
			if (Physics.Linecast(transform.position, target.position, out hit))
			{
				if (hit.transform.tag == "Player")
				{
					seeTarget = true;
				}
				else if (hit.transform.tag != "Enemy")
				{
					// obstacle between the enemy and the player
					seeTarget = false;
				}
			}
			if(hasLosChanged && !seeTarget)
			{
				// On losing sight, the enemy heads for the player's last seen position.
				moving.SetDestination(target.position);
			}
		}

		if (target != null && seeTarget)
		{
			float distance = Vector3.Distance(transform.position, target.position);
			// If maxAttackDistance exceeds viewDistance, the enemy never closes in and only
			// attacks from where it stands.
			if (maxAttackDistance <= viewDistance && distance > minAttackDistance)
			{
				moving.MakeMove(target.position);
			}
			else
			{
				// enemy is too close and will remain still while attacking
				moving.MakeMove(transform.position);
			}

			if(distance <= maxAttackDistance)
			{
				attack.MakeAttack(target);
			}

			alert = true;

			// The list includes this enemy, but its own AlertNotification does nothing while it
			// sees the target.
			foreach (GameObject enemy in enemyes)
			{
				if (alertDistance >= Vector3.Distance(transform.position, enemy.transform.position))
				{
					enemy.GetComponent<EnemyControll>().AlertNotification(transform.position);
				}
			}
		}
		else
		{
			moving.MakeMove();
		}

		// check if the target has escaped
		if (target != null)
		{
			float distance = Vector3.Distance(transform.position, target.position);
			// With viewDistance 5 and maxAttackDistance 5, an unseen or seen player at 6.5 is
			// dropped, while one at 5.8 is kept because 5.8 is not above 6.
			if (distance > viewDistance + 1)
			{
				if (maxAttackDistance < distance || !seeTarget)
				{
					alert = false;
					target = null;
					seeTarget = false;
					Debug.Log ("Player escaped! " + gameObject.name + " " + viewDistance + " " + distance);
				}
			}
		}

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			target = other.transform;
			Debug.Log ("Player! " + gameObject.name);
		}
	}

	public void DestroyEnemy()
	{
		alive = false;

		Loot loot = GetComponent<Loot>();
		if (loot) 
		{
			loot.DropLoot();
		}

		if(moving.flying)
		{
			GetComponentInChildren<Animation>().Play("EnemyFlyingDeath");
		}
		else
		{
			GetComponentInChildren<Animator>().SetBool("death", true);
		}
	}

	public void AlertNotification(Vector3 dest)
	{
		if (!seeTarget)
		{
			// The first alert since the last DisableAlert sets the destination outright. Later
			// alerts replace it only if the new point is closer.
			moving.SetDestination(!alert, dest);
			alert = true;
		}
	}

	public void DisableAlert()
	{
		alert = false;
	}
}
