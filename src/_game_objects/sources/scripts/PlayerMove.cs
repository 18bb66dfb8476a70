/*
 * Click-to-move control for the player. A mouse ray skips two layers. Clicking the player opens a
 * menu, clicking an Interaction-tagged object hands off to its InteractionObject, and clicking
 * anything else walks there; holding the button keeps retargeting. Input is ignored over UI and
 * while building, flying the light, viewing the minimap or pushing a crate. The current
 * interaction object is tracked so it can be stopped when the player walks elsewhere or picks
 * another object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class PlayerMove : MonoBehaviour {
	private NavMeshAgent navMeshAgent;
	private Animator animator;

	private UIFactory canvas;
	
	private bool continueMoving;
	private Transform interationObjectTransform;
	private InteractionObject interationObject;

	private IEnumerator rotation;

	private int layerMask;
	
	void Start() 
	{
		navMeshAgent = GetComponent<NavMeshAgent>();

		continueMoving = false;
		interationObject = null;
		interationObjectTransform = null;

		canvas = GameObject.Find("Canvas").GetComponent<UIFactory>();
		animator = GetComponentInChildren<Animator>();

		// Clears the bits of the two named layers, e.g. with layers 2 and 9 the mask is ~(4 |
		// 512).
		layerMask = ~(1 << LayerMask.NameToLayer("Ignore Raycast") | 1 << LayerMask.NameToLayer("CastShadowsWallsInvisible"));
	}
	
	void Update() 
	{
		if (!EventSystem.current.IsPointerOverGameObject() && !PlayerBuilder.on && !FlyLightMove.usingFlyLight 
            && !MiniMapCameraController.opened && !CrateController.moving)
		{
			// continueMoving is set only by a plain ground click and cleared on release, so
			// dragging after clicking an interaction object does not walk.
			if (Input.GetMouseButton(0) && continueMoving)
			{
				RaycastHit hit;
				
				if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100.0f, layerMask))
				{
					// Returning here skips the mouse-up reset and the animator update for this
					// frame.
					return;
				}

				if (!hit.transform)
				{
					return;
				}
				
				SetDestination(hit.point, true);
			}
			
			if (Input.GetMouseButtonDown(0))
			{
				RaycastHit hit;
				
				if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100.0f, layerMask))
				{
					return;
				}

				if (!hit.transform)
				{
					return;
				}

				if (hit.transform.tag == "Player")
				{
					canvas.CreateMenu();
				}
				else if (hit.transform.tag == "Interaction")
				{
					// Clicking the current object again neither hides UI nor stops its
					// interaction.
					if (hit.transform != interationObjectTransform)
					{
						UIFactory.HideAll();
						// Crate arrows are excluded so pressing one keeps the crate interaction,
						// and its arrows, alive.
						if (interationObject && ItIsNotArrow(hit.transform.name))
						{
							interationObject.StopInteraction();
						}
					}

					InteractionObject newInteractionObject = hit.transform.GetComponent<InteractionObject>();
					// Arrows never become the tracked interaction object, so the crate stays
					// current.
					if (ItIsNotArrow(hit.transform.name))
					{
						interationObjectTransform = hit.transform;
						interationObject = newInteractionObject;
					}
					newInteractionObject.Interact();
				}
				else
				{
					continueMoving = true;
					SetDestination(hit.point, true);
					UIFactory.HideAll();
				}
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			continueMoving = false;
		}
		
		// For animations
		animator.SetFloat("speed", navMeshAgent.velocity.magnitude);
	}

	public void Warp(Vector3 targetPosition)
	{
		navMeshAgent.Warp(targetPosition);
	}
	
	public void SetDestination(Vector3 targetPosition, bool stopInteraction)
	{
		if (!navMeshAgent.enabled)
		{
			return;
		}

		navMeshAgent.SetDestination(targetPosition);
		
		if(rotation != null)
		{
			StopCoroutine(rotation);
		}
		
		// This also runs when an InteractionObject moves the player through Player.SetDestination,
		// stopping the tracked object.
		if(stopInteraction && interationObject)
		{
			interationObject.StopInteraction();
		}
	}
	
	public void LookRotation(Vector3 lookDirection)
	{
		rotation = RotateTowards(Quaternion.LookRotation(lookDirection));
		StartCoroutine(rotation);
	}
	
	IEnumerator RotateTowards(Quaternion rotation)
	{
		// Turns at 100 degrees per second until within 1 degree; a new LookRotation or
		// SetDestination stops it.
		while(Quaternion.Angle(transform.rotation, rotation) > 1)
		{
			float step = 100 * Time.deltaTime;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, step);
			yield return null;
		}
	}

	bool ItIsNotArrow(string name)
	{
		// False only for names exactly 12 characters long that start with "crateArrow".
		return (name.Length != 12 || name.Substring(0, 10) != "crateArrow");
	}
}
