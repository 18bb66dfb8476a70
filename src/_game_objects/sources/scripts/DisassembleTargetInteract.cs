/*
 * Clicking this object walks the player toward it unless a disassemble button is already shown.
 * Once the player, or the fly light if it is in use, is within interactionDistance, the player
 * stops and turns toward it. The Canvas UIFactory then creates a disassemble button for the
 * object's root.
 */
using UnityEngine;
using System.Collections;

public class DisassembleTargetInteract : InteractionObject 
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
		if(!UIFactory.IsDisassembleButtonShown())
		{
			Player.SetDestination(transform.position, true);
			coroutine = ShowDisassembleButton();
			StartCoroutine(coroutine);
		}
	}

	IEnumerator ShowDisassembleButton()
	{
		Transform player = Player.Get();
		if(FlyLightMove.usingFlyLight)
		{
			player = GameObject.FindWithTag("FlyLight").transform;
		}
		
		while(player && Vector3.Distance(player.position, transform.position) > interactionDistance)
		{
			yield return null;
		}
		
		Player.Stop();
		Player.LookRotation(transform.position - new Vector3(player.position.x, transform.position.y, player.position.z));
		// The root is passed so the button's tag checks run on the top-level object rather than on
		// this child.
		canvas.CreateDisassembleButton(transform.root);
	}
}
