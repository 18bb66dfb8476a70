/*
 * Clicking a floor lamp walks the player to it unless colour buttons are already shown. When the
 * player is within interactionDistance, the player stops and faces the lamp, and the Canvas
 * UIFactory opens colour buttons bound to this lamp.
 */
using UnityEngine;
using System.Collections;

public class FloorColorLampInteract : InteractionObject 
{
	public float interactionDistance = 1.0f;

	private UIFactory canvas;
	
	void Start () 
	{
		canvas = GameObject.Find("Canvas").GetComponent<UIFactory>();
	}
	
	void Update () 
	{
		
	}

	public override void Interact()
	{
		if(!UIFactory.IsColorButtonsShown())
		{
			Player.SetDestination(transform.position, true);
			coroutine = ShowColors();
			StartCoroutine(coroutine);
		}
	}

	IEnumerator ShowColors()
	{
		Transform player = Player.Get();
		while(player && Vector3.Distance(player.position, transform.position) > interactionDistance)
		{
			yield return null;
		}
		
		Player.Stop();
		// The lamp's own height is used so the player turns only horizontally.
		Player.LookRotation(transform.position - new Vector3(player.position.x, transform.position.y, player.position.z));
		canvas.CreateColorButtons(transform);
	}
}
