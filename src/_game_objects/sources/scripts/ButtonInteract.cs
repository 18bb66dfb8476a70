/*
 * A wall switch that the player walks to and toggles by paying energy. Its on state is saved to
 * PlayerPrefs and reapplied in Start through Toggle, so the linked activateObject is driven too.
 * Interact sends the player toward it. A coroutine then waits until the player, or the fly light
 * if it is in use, is within interactionDistance of the child light, and charges whichever one is
 * active.
 */
using UnityEngine;
using System.Collections;

public class ButtonInteract : InteractionObject 
{
	public int buttonCost;
	public float interactionDistance;
	public bool on;

	public ActivateObject activateObject;

	private Light lightObject;

	private PlayerMove playerMove;

	public AudioClip pushButtonClip;

	// Use this for initialization
	void Start () 
	{
		lightObject = GetComponentInChildren<Light>();
		Load();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The child light simply mirrors on every frame.
		lightObject.enabled = on;
	}

	void OnEnable()
	{
		SaveLoad.OnSave += Save;
	}

	void OnDisable()
	{
		SaveLoad.OnSave -= Save;
	}
	
	void Save(string saveName)
	{
		PlayerPrefs.SetInt(saveName + name + "on", on? 1 : 0);
	}
	
	void Load()
	{
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");

		// The default passed to GetInt equals the current state, so a missing key changes nothing.
		// Toggle runs only when the saved state differs, e.g. saved 1 while on is false activates
		// the object.
		if((PlayerPrefs.GetInt(saveToLoad + name + "on", on? 1 : 0) == 1 && !on) || (PlayerPrefs.GetInt(saveToLoad + name + "on", on? 1 : 0) == 0 && on))
		{
			Toggle();
		}
	}

	public override void Interact()
	{
		Player.SetDestination(transform.position, true);
		coroutine = ChangeState();
		StartCoroutine(coroutine);
	}

	void Toggle()
	{
		on = !on;
		if(on)
		{
			activateObject.Activate();
		}
		else
		{
			activateObject.Deactivate();
		}
	}

	IEnumerator ChangeState()
	{
		Transform player = Player.Get();
		if(FlyLightMove.usingFlyLight)
		{
			// With the fly light active, distance is measured from the fly light instead of the
			// player.
			player = GameObject.FindWithTag("FlyLight").transform;
		}
		
		// The wait also ends if the tracked transform is destroyed and becomes null.
		while(player && Vector3.Distance(player.position, lightObject.transform.position) > interactionDistance)
		{
			yield return null;
		}
		
		Player.LookRotation(transform.forward);

		// Switching on costs buttonCost. Switching off gives a negative cost, so SubtractEnergy
		// refunds it, and the energy check always passes for a non-negative buttonCost.
		int cost = 0;
		if(on)
		{
			cost = -buttonCost;
		}
		else
		{
			cost = buttonCost;
		}

		if(!FlyLightMove.usingFlyLight)
		{
			if(Player.energy >= cost)
			{
				Player.SubtractEnergy(cost);
				GameObject.FindWithTag("MiniMap").GetComponent<MiniMapCameraController>().Show(activateObject.transform);
				AudioSource.PlayClipAtPoint(pushButtonClip, transform.position);
				Toggle();
			}
			else
			{
				UINotEnoughEnergyText.ShowMessage();
			}
		}
		else
		{
			if(FlyLight.energy >= cost)
			{
				FlyLight.SubtractEnergy(cost);
				GameObject.FindWithTag("MiniMap").GetComponent<MiniMapCameraController>().Show(activateObject.transform);
				AudioSource.PlayClipAtPoint(pushButtonClip, transform.position);
				Toggle();
			}
			else
			{
				UINotEnoughEnergyText.ShowMessage();
			}
		}
	}
}
