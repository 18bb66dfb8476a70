/*
 * A player-placed teleport that comes in red and blue. FindPairAndSame destroys an older teleport
 * of the same colour and links this one both ways to a teleport of the other colour. Entering a
 * linked teleport warps the player to the partner's spawn point. Destroying a teleport unlinks its
 * partner and drops a battery worth GameManager.localTeleportEnergyCost. Each teleport still
 * present at save time adds that cost to the stored additional energy.
 */
using UnityEngine;

public class TeleportLocalController : MonoBehaviour {

	public GameObject batteryPrefab;
	public TeleportLocalController targetTeleport;
	
	/// <summary>
	/// Set on the arrival teleport so the player, who lands inside its trigger, is not sent
	/// straight back; cleared when the player leaves.
	/// </summary>
	bool teleported;

	// Use this for initialization
	void Start () {
		teleported = false;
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
		PlayerPrefs.SetInt(saveName + "PlayeradditionalEnergy", PlayerPrefs.GetInt(saveName + "PlayeradditionalEnergy", 0) + GameManager.localTeleportEnergyCost);
	}

	public Vector3 GetSpawnPosition() {
		return transform.FindChild("spawn").position;
	}

	public void SetTeleported() {
		teleported = true;
	}

	/// <summary>
	/// The other teleport of this colour is removed only when exactly two exist.
	/// </summary>
	public void FindPairAndSame () {
		GameObject[] teles = GameObject.FindGameObjectsWithTag("TeleportLocalBlue");
		if (transform.tag == "TeleportLocalRed") {
			teles = GameObject.FindGameObjectsWithTag("TeleportLocalRed");
		}
		if (teles.Length == 2) {
			if (teles[0] == gameObject) {
				teles[1].GetComponent<TeleportLocalController>().DestroyTeleport();
			} else {
				teles[0].GetComponent<TeleportLocalController>().DestroyTeleport();
			}
		}

		// Looks for the opposite colour: red looks for blue, and any other tag looks for red.
		GameObject anotherTele = GameObject.FindGameObjectWithTag("TeleportLocalRed");
		if (transform.tag == "TeleportLocalRed") {
			anotherTele = GameObject.FindWithTag("TeleportLocalBlue");
		}
		if (anotherTele != null) {
			TeleportLocalController teleComponent = anotherTele.GetComponent<TeleportLocalController>();
			teleComponent.Connect(gameObject.GetComponent<TeleportLocalController>());
			Connect(teleComponent);
		}
	}

	public void Connect(TeleportLocalController target) {
		targetTeleport = target;
		GetComponentInChildren<ParticleSystem>().enableEmission = true;
	}

	public void Disconnect() {
		targetTeleport = null;
		GetComponentInChildren<ParticleSystem>().enableEmission = false;
	}

	public void DestroyTeleport() {
		if (targetTeleport) {
			targetTeleport.Disconnect();
		}
		GameObject batteryObj = (GameObject)Instantiate(batteryPrefab, transform.position, Quaternion.identity);
		batteryObj.GetComponent<BatteryController>().SetEnergy(GameManager.localTeleportEnergyCost);
		Destroy(gameObject);
	}

	void OnTriggerEnter (Collider other) {
		// A disabled or unlinked teleport ignores the player.
		if (!enabled || !targetTeleport) {
			return;
		}
		if (other.tag == "Player" && !teleported) {
			targetTeleport.SetTeleported();
			Player.Warp(targetTeleport.GetSpawnPosition());
		}
	}

	void OnTriggerExit (Collider other) {
		if (!enabled || !targetTeleport) {
			return;
		}
		if (other.tag == "Player") {
			teleported = false;
		}
	}

}
