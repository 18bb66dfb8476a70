/*
 * A platform that, once switched on through Activate, carries the player between bottomPosition
 * and topPosition in local space. Move disables the player's NavMeshAgent and parents the player
 * to the platform so the player rides along. At the end it restores both and flips onBottom. Only
 * onBottom is saved, keyed by the parent's name.
 */
using UnityEngine;
using System.Collections;

public class ElevatorController : ActivateObject {

	public Vector3 topPosition;
	public Vector3 bottomPosition;

	public bool onBottom = true;
	public bool moving;
	public bool on;
	public Sprite platformOpened;
	public Sprite platformClosed;

	// Use this for initialization
	void Start () {
		moving = false;
		on = false;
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
		PlayerPrefs.SetInt(saveName + transform.parent.name + "onBottom", onBottom ? 1:0);
	}
	
	void Load() {
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");
		// If nothing is stored, the inspector value of onBottom is kept; a platform saved at the
		// top is placed there straight away.
		onBottom = PlayerPrefs.GetInt(saveToLoad + transform.parent.name + "onBottom", onBottom ? 1:0) == 1 ? true:false;
		if (!onBottom) {
			transform.localPosition = topPosition;
		}
	}

	public override void Activate() {
		transform.parent.GetComponentInChildren<SpriteRenderer>().sprite = platformOpened;
		on = true;
	}
	
	public override void Deactivate() {
		transform.parent.GetComponentInChildren<SpriteRenderer>().sprite = platformClosed;
		on = false;
	}

	public void StartMoving() {
		if (on) {
			StartCoroutine(Move ());
		}
	}

	IEnumerator Move() {
		moving = true;
		Transform player = Player.Get();
		player.GetComponent<NavMeshAgent>().enabled = false;
		player.parent = transform;
		// movingValue grows by deltaTime / 0.5, so the trip takes half a second; at 60 fps each
		// frame adds about 0.033. Lerp clamps the overshoot on the last frame.
		float movingValue = 0f;
		while (movingValue < 1f) {
			movingValue += Time.deltaTime / 0.5f;
			if (onBottom) {
				transform.localPosition = Vector3.Lerp(bottomPosition, topPosition, movingValue);
			} else {
				transform.localPosition = Vector3.Lerp(topPosition, bottomPosition, movingValue);
			}
			yield return null;
		}
		player.GetComponent<NavMeshAgent>().enabled = true;
		player.parent = null;
		onBottom = !onBottom;
		moving = false;
	}

}
