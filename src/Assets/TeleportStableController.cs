/*
 * A fixed teleport pair that is switched together: Activate and Deactivate set on and the sprite
 * at both ends. While it is on and the player is inside, Update runs a timer, and after three
 * seconds the player is warped to the partner's spawn point. Leaving or switching off resets the
 * timer. Entering plays a sound and particles; leaving stops the particles at once and the sound
 * half a second later.
 */
using UnityEngine;

public class TeleportStableController : ActivateObject {

	const float teleportTime = 3f;

	public bool on;
	public TeleportStableController targetTeleport;

	float teleportTimer;
	bool playerIn;
	ParticleSystem ps;
	AudioSource audioSource;
	public Sprite teleportOpened;
	public Sprite teleportClosed;
	// Use this for initialization
	void Start () {
		teleportTimer = 0f;
		playerIn = false;
		ps = transform.FindChild("PS").GetComponent<ParticleSystem>();
		on = false;
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (playerIn && on) {
			TickTimer();
		} else {
			ResetTimer();
		}
	}

	public Vector3 GetSpawnPosition() {
		return transform.FindChild("spawn").position;
	}

	public override void Activate() {
		GetComponentInChildren<SpriteRenderer>().sprite = teleportOpened;
		on = true;
		targetTeleport.on = true;
		targetTeleport.GetComponentInChildren<SpriteRenderer>().sprite = teleportOpened;
	}
	
	public override void Deactivate() {
		GetComponentInChildren<SpriteRenderer>().sprite = teleportClosed;
		on = false;
		targetTeleport.on = false;
		targetTeleport.GetComponentInChildren<SpriteRenderer>().sprite = teleportClosed;
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player" && on) {
			audioSource.Play();
			ps.Play();
		}
	}

	void OnTriggerStay (Collider other) {
		if (other.tag == "Player" && on) {
			playerIn = true;
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.tag == "Player") {
			Invoke("StopClip", 0.5f);
			// Cleared regardless of on, so the timer resets even if the teleport was switched off
			// in the meantime.
			playerIn = false;
			ps.Stop();
		}
	}

	void TickTimer () {
		teleportTimer += Time.deltaTime;
		// TickTimer never resets the count itself; it goes back to zero only through ResetTimer,
		// once playerIn or on is false.
		if (teleportTimer >= teleportTime) {
			Player.Warp(targetTeleport.GetSpawnPosition());
		}
	}

	void ResetTimer () {
		if (teleportTimer != 0f) {
			teleportTimer = 0f;
		}
	}

	void StopClip () {
		audioSource.Stop();
	}

}
