/*
 * Building hologram that the player drags across the ground with the mouse while PlayerBuilder.on
 * holds. CanBuild needs enough player energy, no other collider close by, nav mesh under the
 * object and light from LightsController. Build sends the player over, and a coroutine waits until
 * the player is within interactionDistance. It then stops dragging, swaps in the normal material
 * and enables the components for buildingObject, charging buildingEnergyCost. Start asks the
 * canvas UIFactory for the accept/cancel widget bound to this transform.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class BuildObject : MonoBehaviour {

    private const float interactionDistance = 1f;

    public int buildingEnergyCost = 10;
    public string buildingObject;
    public float buildingTime;

    private Vector3 screenPoint;
    private Vector3 offset;
    private Transform player;

    private int layerMask;
    private bool dragging;

	// Use this for initialization
	void Start () {
        player = Player.Get();

        // Clicks ignore the Ignore Raycast and invisible wall layers, so those cannot block
        // picking this object.
        layerMask = ~((1 << LayerMask.NameToLayer("Ignore Raycast")) | (1 << LayerMask.NameToLayer("CastShadowsWallsInvisible")));

        GameObject.Find("Canvas").GetComponent<UIFactory>().CreateBuildObjectAcceptor(transform);

        dragging = false;
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetMouseButtonDown(0))
        {

            if (!enabled)
                return;

            if (!EventSystem.current.IsPointerOverGameObject() && PlayerBuilder.on)
            {

                RaycastHit hit;
                if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, layerMask))
                    return;

                // A drag starts only if this object is the first thing under the cursor.
                if (hit.transform == transform)
                {
                    dragging = true;
                    RaycastHit hitGround;
                    if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitGround, 100f, (1 << LayerMask.NameToLayer("CastShadowsGround"))))
                        return;
                    // The offset keeps the grab point. An object at (2, 0.5, 3) grabbed at ground
                    // (1.5, 0, 3) gives offset (0.5, 0.5, 0), so it keeps its height and does not
                    // jump to the cursor.
                    offset = transform.position - hitGround.point;
                }

            }
        }

        if (Input.GetMouseButton(0)) {

            if (!enabled)
                return;

            if (!EventSystem.current.IsPointerOverGameObject() && PlayerBuilder.on && dragging) {
                RaycastHit hit;
                if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, (1 << LayerMask.NameToLayer("CastShadowsGround"))))
                    return;

                Vector3 pos = hit.point + offset;
                transform.position = pos;
            }
        }

        // Releasing ends the drag even over UI.
        if(Input.GetMouseButtonUp(0))
        {
            dragging = false;
        }
	}

    public bool CanBuild() {
        if (player == null)
        {
            return false;
        }
        // Uses the player's energy, even while the fly light is in use.
        if (Player.energy < buildingEnergyCost)
        {
            return false;
        }

        Vector3 groundPoint = transform.position;
        // Half a unit down undoes the lift PlayerBuilder adds at spawn, so the nav mesh sample
        // within 0.1 hits the ground.
        groundPoint.y -= 0.5f;

        NavMeshHit NavHit;

        int clearLayerMask = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));
        // The sphere includes this object's own collider, so a count of exactly one means nothing
        // else is in the way.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 0.25f, clearLayerMask);

        if (colliders.Length == 1 && NavMesh.SamplePosition(groundPoint, out NavHit, 0.1f, NavMesh.AllAreas) && LightsController.CanMoveTo(transform.position)) {
            return true;
        }

        return false;
    }

    public void Build() {
        if (player)
        {
            Player.SetDestination(transform.position, true);

            // Construction is deferred until the player arrives.
            StartCoroutine(WaitForPlayerCome());
        }
    }

    IEnumerator WaitForPlayerCome()
    {
        // wait until player reaches buildin position
        while (player && Vector3.Distance(player.position, transform.position) > interactionDistance)
        {
            yield return null;
        }
        if (player)
        {
            // Targeting the player's own position stops further movement.
            Player.SetDestination(player.position, true);
            PlayerBuilder.on = false;
            UIFactory.HideAll();
            // Turning this component off ends dragging for good.
            GetComponent<BuildObject>().enabled = false;
            var buildingObjectHologramMaterial = GetComponentInChildren<BuildObjectHologramMaterial>();
            buildingObjectHologramMaterial.SetNormalMaterial();
            buildingObjectHologramMaterial.enabled = false;
            // Any other buildingObject value still finalizes the hologram but enables nothing and
            // charges no energy.
            if (this.buildingObject == "flyLight") {
                Player.SubtractEnergy(buildingEnergyCost);
                GetComponent<NavMeshAgent>().enabled = true;
                GetComponent<FlyLightMove>().enabled = true;
                GetComponentInChildren<Light>().enabled = true;
                Camera.main.GetComponent<CameraControl>().SwitchTo(transform);
                GameObject.FindWithTag("MiniMap").GetComponent<MiniMapCameraController>().SwitchTo(transform);
            }
            else if (this.buildingObject == "turret")
            {
                Player.SubtractEnergy(buildingEnergyCost);
                GetComponent<NavMeshObstacle>().enabled = true;
                GetComponentInChildren<Turret>().enabled = true;
            }
            else if (this.buildingObject == "teleport")
            {
                Player.SubtractEnergy(buildingEnergyCost);
                transform.FindChild("clickArea").gameObject.SetActive(true);
                GetComponent<TeleportLocalController>().enabled = true;
                GetComponent<TeleportLocalController>().FindPairAndSame();
            }
        }
    }

    
}
