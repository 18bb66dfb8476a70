/*
 * A pickup worth a set amount of energy. Touching the player adds that energy to the player, plays
 * a sound and removes the pickup. When a save happens, each battery still in the scene adds its
 * energy to the stored additional-energy total.
 */
using UnityEngine;

public class BatteryController : MonoBehaviour {

	public int energy;
	public AudioClip clip;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
		SaveLoad.OnSave += Save;
	}

	void OnDisable() {
		SaveLoad.OnSave -= Save;
	}

	void Save(string saveName) {
		PlayerPrefs.SetInt(saveName + "PlayeradditionalEnergy", PlayerPrefs.GetInt(saveName + "PlayeradditionalEnergy", 0) + energy);
	}

	public void SetEnergy(int amount) {
		energy = amount;
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			Player.AddEnergy(energy);
			AudioSource.PlayClipAtPoint(clip, transform.position);
			Destroy(gameObject);
		}
	}
}
