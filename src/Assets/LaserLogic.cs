using UnityEngine;

public class LaserLogic : MonoBehaviour {

	public Transform part1;
	public Transform part2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Enemy") {
			bool avoid = other.transform.root.GetComponent<EnemyControll>().avoidLaser;
			if (avoid) {
				Debug.Log ("MoveBack");
				// Enemies that avoid lasers are sent one unit back along their facing.
				other.transform.root.GetComponent<EnemyMoving>().MakeMove(other.transform.position - other.transform.forward);
			}
		}
	}
}
