/*
 * Clicking a crate walks the player to the nearest push spot given by
 * CrateController.GetNearestPosition. A coroutine waits until the player is within
 * interactionDistance of that spot, then shows the crate's arrows and turns the player toward the
 * crate. StopInteraction hides the arrows again.
 */
using UnityEngine;
using System.Collections;

public class CrateInteract : InteractionObject 
{
	public float interactionDistance = 0.55f;

	private Transform crate;
	private CrateController crateCtrl;

	// Use this for initialization
	void Start () 
	{
		crate = transform.parent;
		crateCtrl = crate.GetComponent<CrateController>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public override void Interact()
	{
		Transform player = Player.Get();
		Vector3 targetPosition = crateCtrl.GetNearestPosition(player.position);

		Player.SetDestination(targetPosition, true);
		coroutine = ShowArrows(targetPosition);
		StartCoroutine(coroutine);
	}


	public override void StopInteraction()
	{
		crateCtrl.SetActiveArrows(false);
	}

	IEnumerator ShowArrows(Vector3 position)
	{
		Transform player = Player.Get();
		
		while(player && Vector3.Distance(player.position, position) > interactionDistance)
		{
			yield return null;
		}
		
		crateCtrl.SetActiveArrows(true);
		// The crate's position is compared at its own height, so the look direction is horizontal.
		Player.LookRotation(crate.position - new Vector3(position.x, crate.position.y, position.z));
	}
}
