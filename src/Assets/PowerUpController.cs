/*
 * A pickup that raises GameManager.turretLevel or flyLightLevel depending on powerUpName, plays a
 * sound and removes itself; any other name just plays the sound and disappears. A stored 0 for its
 * name removes it at start.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour {
	
	public string powerUpName;
	public AudioClip clip;
	
	// Use this for initialization
	void Start () {
		AliveObjectsController.allObjectNames.Add(name);
		Load();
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
		PlayerPrefs.SetInt(saveName + name + "alive", 1);
	}
	
	void Load() {
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");
		if (PlayerPrefs.GetInt(saveToLoad + name + "alive", 1) == 0) {
			// Deactivating first hides it immediately, because Destroy only takes effect at the
			// end of the frame.
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			if (powerUpName == "turret") {
				GameManager.turretLevel ++;
			} else if (powerUpName == "flyLight") {
				GameManager.flyLightLevel ++;
			}
			AudioSource.PlayClipAtPoint(clip, transform.position);
			Destroy(gameObject);
		}
	}
}
