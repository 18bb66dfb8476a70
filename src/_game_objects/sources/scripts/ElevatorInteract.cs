/*
 * Walks the player to the child "playerPosition" and starts the elevator once the player is within
 * interactionDistance of that point. The coming flag rejects repeat clicks while the player walks,
 * and clicks are also rejected while the elevator moves. StopInteraction cancels the walk
 * coroutine and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class ElevatorInteract : InteractionObject 
{
	public float interactionDistance = 0.3f;
	
	private Transform playerDesiredPosition;
	private bool coming;
	private ElevatorController elevatorCtrl;

	// Use this for initialization
	void Start () 
	{
		coming = false;
		// Needs a direct child named "playerPosition"; Find returns null otherwise.
		playerDesiredPosition = transform.Find("playerPosition");
		elevatorCtrl = GetComponentInParent<ElevatorController>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public override void Interact()
	{
		if(!coming && !elevatorCtrl.moving)
		{
			coming = true;

			Player.SetDestination(playerDesiredPosition.position, true);
			coroutine = ComeToElevator();
			StartCoroutine(coroutine);
		}
	}

	public override void StopInteraction()
	{
		if(coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		coming = false;
	}

	IEnumerator ComeToElevator()
	{
		Transform player = Player.Get();

		while(player && Vector3.Distance(player.position, playerDesiredPosition.position) > interactionDistance)
		{
			yield return null;
		}

		// The flag is cleared before StartMoving so that elevatorCtrl.moving alone gates later
		// clicks.
		coming = false;

		elevatorCtrl.StartMoving();
	}
}
