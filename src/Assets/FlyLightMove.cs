/*
 * Steers a temporary flying light with the mouse for a limited time. A click raycasts into the
 * scene, sends the NavMeshAgent to the hit point and triggers any Interaction object that was hit;
 * holding the button keeps retargeting. When the lifeTime taken from GameManager runs out, the
 * camera and minimap go back to the player. Any leftover FlyLight.energy drops as a battery, and
 * the light is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FlyLightMove : MonoBehaviour {

	public GameObject batteryPrefab;
	public static bool usingFlyLight;

	private float lifeTime = 5f;
	private float lifeTimer;
	private bool continueMoving;
	private NavMeshAgent navMeshAgent;
	private Transform interationObject;
	private int layerMask;

	// Use this for initialization
	void Start () {
		// Raycasts skip the Ignore Raycast and CastShadowsWallsInvisible layers.
		layerMask = ~( 1 << LayerMask.NameToLayer("Ignore Raycast") | 1 << LayerMask.NameToLayer("CastShadowsWallsInvisible"));
		usingFlyLight = true;
		navMeshAgent = GetComponent<NavMeshAgent>();
		continueMoving = false;
		interationObject = null;
		lifeTime = GameManager.GetFlyLightDuration();
		lifeTimer = 0f;
	}
	
	// Update is called once per frame
	void Update () {

		lifeTimer += Time.deltaTime;
		if (lifeTimer >= lifeTime) {
			DestroyFlyLight();
			return;
		}

		// mouse moving
		if (!EventSystem.current.IsPointerOverGameObject() && !PlayerBuilder.on) {
			// On the frame the button is pressed, continueMoving is still false here, so only the
			// button-down branch below handles that click.
			if (Input.GetMouseButton(0) && continueMoving) {
				RaycastHit hit;
				if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, layerMask)) {
					return;
				}
				if (!hit.transform) {
					return;
				}
				navMeshAgent.SetDestination(hit.point);
			}
			if (Input.GetMouseButtonDown(0)) {
				continueMoving = true;
				RaycastHit hit;
				if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, layerMask)) {
					return;
				}
				if (!hit.transform) {
					return;
				}
				navMeshAgent.SetDestination(hit.point);
				// Clicking anything other than the current interaction object closes the open UI
				// panels.
				if (hit.transform != interationObject) {
					UIFactory.HideAll();
				}
				if (hit.transform.tag == "Interaction") {
					interationObject = hit.transform;
					interationObject.GetComponent<InteractionObject>().Interact();
				}
			}
		}
		// The release is checked outside the UI guard, so dragging ends even when the pointer is
		// over UI.
		if (Input.GetMouseButtonUp(0)) {
			continueMoving = false;
		}
	}

	void OnDisable() {
		usingFlyLight = false;
	}

	void DestroyFlyLight() {
		UIFactory.HideAll();
		usingFlyLight = false;
		
		Transform player = Player.Get();
		if (player) {
			Camera.main.GetComponent<CameraControl>().SwitchTo(player);
			GameObject.FindWithTag("MiniMap").GetComponent<MiniMapCameraController>().SwitchTo(player);
		}

		if (FlyLight.energy > 0) {
			GameObject batteryObj = (GameObject)Instantiate(batteryPrefab, transform.position, Quaternion.identity);
			batteryObj.GetComponent<BatteryController>().SetEnergy(FlyLight.energy);
		}
		Destroy(gameObject);
	}
}
