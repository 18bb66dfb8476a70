/*
 * An arrow on a crate that pushes the crate and the player together by offset at 5 units per
 * second. CrateController.moving is set while the push runs, and PlayerMove ignores clicks during
 * that time. When the push ends, the crate runs CheckMovingArea.
 */
using UnityEngine;
using System.Collections;

public class CrateArrowInteract : InteractionObject 
{
	public Vector3 offset;
	
	private CrateController crateCtrl;

	private float eps = 0.01f;

	// Use this for initialization
	void Start () 
	{
		crateCtrl = GetComponentInParent<CrateController>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public override void Interact()
	{
		StartCoroutine(Move());
	}

	IEnumerator Move()
	{
		CrateController.moving = true;

		Transform player = Player.Get();

		Vector3 playerTargetPosition = player.position + offset;
		Vector3 crateTargetPosition = crateCtrl.transform.position + offset;

		// Both objects move the same offset length by the same step, so they arrive on the same
		// frame as the loop ends.
		while(Vector3.Distance(playerTargetPosition, player.position) > eps)
		{
			float step = 5.0f * Time.deltaTime;
			crateCtrl.transform.position = Vector3.MoveTowards(crateCtrl.transform.position, crateTargetPosition, step);
			player.position = Vector3.MoveTowards(player.position, playerTargetPosition, step);
			// Warp keeps the NavMeshAgent in step with the position that was set directly.
			Player.Warp(player.position);
			yield return null;
		}

		CrateController.moving = false;
		
		crateCtrl.CheckMovingArea();
	}
}
