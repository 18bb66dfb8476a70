/*
 * A laser barrier switched by Activate and Deactivate, which toggle its renderer, its collider and
 * the sprite on a sibling. Touching it deals 1 damage to the player and 9999 to an enemy's root
 * object.
 */
using UnityEngine;

public class LaserController : ActivateObject {

	private Renderer rndr;
	private CapsuleCollider ccoll;

	public Sprite laserOpened;
	public Sprite laserClosed;

	// Use this for initialization
	void Start () {
		rndr = GetComponent<Renderer>();
		ccoll = GetComponent<CapsuleCollider>();
		// A laser that starts enabled in the scene runs Activate, so its sprite and collider
		// match.
		if (rndr.enabled) {
			Activate();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Activate() {
		transform.parent.GetComponentInChildren<SpriteRenderer>().sprite = laserOpened;
		rndr.enabled = true;
		ccoll.enabled = true;
	}

	public override void Deactivate() {
		transform.parent.GetComponentInChildren<SpriteRenderer>().sprite = laserClosed;
		rndr.enabled = false;
		ccoll.enabled = false;
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			Player.Get().GetComponent<TakeDamage>().TakeDmg(1);
		} else if (other.tag == "Enemy") {
			other.transform.root.GetComponent<TakeDamage>().TakeDmg(9999);
		}
	}

}
