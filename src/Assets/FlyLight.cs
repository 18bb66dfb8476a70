using UnityEngine;

public class FlyLight : MonoBehaviour {

	public static int energy = 5;

	// Use this for initialization
	void Start () {
		// Each new fly light resets the shared static energy to 5.
		energy = 5;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static void SubtractEnergy (int amount) {
		energy -= amount;
	}

}
