/*
 * Spawns the battery prefab at this object's position and sets its energy to energyLoot when
 * DropLoot runs.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
	public int energyLoot;
	public GameObject batteryPrefab;

	void Start()
	{
	}

	void Update()
	{
	}

	public void DropLoot()
	{
		GameObject battery = Instantiate (batteryPrefab, transform.position, Quaternion.identity) as GameObject;
		battery.GetComponent<BatteryController>().SetEnergy(energyLoot);
	}
}
