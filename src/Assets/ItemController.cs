/*
 * A collectible that records its puzzle number through GameManager.SaveItem when the player
 * touches it, then plays a sound and disappears. It registers its name with
 * AliveObjectsController. On load it destroys itself if the save holds 0 for it; its own Save only
 * ever writes 1.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {

	public int puzzleNumber;
	public AudioClip clip;

	// Use this for initialization
	void Start () {
		AliveObjectsController.allObjectNames.Add(name);
		Load();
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
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			GameManager.SaveItem(puzzleNumber);
			AudioSource.PlayClipAtPoint(clip, transform.position);
			Destroy(gameObject);
		}
	}
}
