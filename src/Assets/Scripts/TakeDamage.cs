/*
 * Tracks hit points for the player or an enemy. TakeDmg applies real damage and triggers player
 * death, or enemy death and removal. currentHp is a separate counter: PrepareDmg books damage
 * against it ahead of time, and Alive checks it. Health is saved and restored by object name.
 */
using UnityEngine;

public class TakeDamage : MonoBehaviour 
{
	private int currentHp;
	public int health = 1;

	void Start ()
	{
		Load ();
		// Load runs first so the counter starts from the saved health.
		currentHp = health;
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
		PlayerPrefs.SetInt (saveName + name + "health", health);	
	}
	
	void Load()
	{
		string saveToLoad = PlayerPrefs.GetString ("saveToLoad", "default");
		health = PlayerPrefs.GetInt (saveToLoad + name + "health", health);
	}
	
	public void TakeDmg(int amount)
	{
		health -= amount;

		if(health <= 0)
		{
			if(tag == "Player")
			{
				Player.DestroyPlayer();
			}
			else
			{
				// remove the object from turret tracking list
				// because the object is destroyed
				foreach(Turret turret in Turret.turrets)
				{
					turret.RemoveTarget(transform.root.gameObject);
				}
				GetComponentInParent<EnemyControll>().DestroyEnemy();
				Destroy(transform.root.gameObject, 0.8f);
			}
		}
	}

	public void PrepareDmg(int amount)
	{
		currentHp -= amount;
	}

	public bool Alive()
	{
		return currentHp <= 0 ? false : true;
	}
}
