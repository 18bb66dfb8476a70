using UnityEngine;

public class GatesActivateObject : ActivateObject {
	
	public Sprite gateOpened;
	public Sprite gateClosed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Activate() {
		// Needs an Animation component with clips named "GatesOpen" and "GatesClose".
		GetComponent<Animation>().Play("GatesOpen");
		GetComponentInChildren<SpriteRenderer>().sprite = gateOpened;
	}
	
	public override void Deactivate() {
		GetComponent<Animation>().Play("GatesClose");
		GetComponentInChildren<SpriteRenderer>().sprite = gateClosed;
	}
}
