/*
 * Spawns build holograms (fly light, turret or one of two teleports) next to the player, raised
 * half a unit. The static `on` flag marks build mode: each Build method sets it,
 * GetAvailablePosition clears it when no spot around the player fits, and nothing is spawned then.
 * Other scripts read and clear the same flag.
 */
using UnityEngine;

public class PlayerBuilder : MonoBehaviour
{

    public GameObject flyLightPrefab;
    public GameObject turretPrefab;
    public GameObject teleport1Prefab;
    public GameObject teleport2Prefab;

    public static bool on;

    private int layerMask;

    // Use this for initialization
    void Start () {
        layerMask = ~((1 << LayerMask.NameToLayer("Ignore Raycast")) | (1 << LayerMask.NameToLayer("CastShadowsWallsInvisible")));
        on = false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Returns the point under the cursor within 50 units, or the origin when nothing is hit.
    /// </summary>
    Vector3 GetCameraPosition()
    {
        Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(cameraRay, out hit, 50.0f, layerMask))
        {
            return hit.point;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Tries points one unit in front of, behind, right of and left of the player, in that order.
    /// Each must snap to the nav mesh within 2 units, have no collider within 0.25, and be lit at
    /// the snapped point; the first that passes wins.
    /// </summary>
    Vector3 GetAvailablePosition() {
        Transform player = Player.Get();

        if (player)
        {
            Vector3 playerPosition = player.position;

            int clearLayerMask = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));

            NavMeshHit NavHit;

            if (NavMesh.SamplePosition(playerPosition + player.forward, out NavHit, 2f, NavMesh.AllAreas))
            {
                // The collider check uses the unsnapped point, the light check the snapped one.
                Collider[] colliders = Physics.OverlapSphere(playerPosition + player.forward, 0.25f, clearLayerMask);
                if (colliders.Length == 0 && LightsController.CanMoveTo(NavHit.position))
                {
                    return NavHit.position;
                }
            }

            if (NavMesh.SamplePosition(playerPosition - player.forward, out NavHit, 2f, NavMesh.AllAreas))
            {
                Collider[] colliders = Physics.OverlapSphere(playerPosition - player.forward, 0.25f, clearLayerMask);
                if (colliders.Length == 0 && LightsController.CanMoveTo(NavHit.position))
                {
                    return NavHit.position;
                }
            }

            if (NavMesh.SamplePosition(playerPosition + player.right, out NavHit, 2f, NavMesh.AllAreas))
            {
                Collider[] colliders = Physics.OverlapSphere(playerPosition + player.right, 0.25f, clearLayerMask);
                if (colliders.Length == 0 && LightsController.CanMoveTo(NavHit.position))
                {
                    return NavHit.position;
                }
            }

            if (NavMesh.SamplePosition(playerPosition - player.right, out NavHit, 2f, NavMesh.AllAreas))
            {
                Collider[] colliders = Physics.OverlapSphere(playerPosition - player.right, 0.25f, clearLayerMask);
                if (colliders.Length == 0 && LightsController.CanMoveTo(NavHit.position))
                {
                    return NavHit.position;
                }
            }

            // With no spot found, build mode is cleared, so the caller spawns nothing.
            on = false;
            return playerPosition;
        }

        // Without a player the cursor point is used and `on` stays set.
        return GetCameraPosition();
    }

    public void BuildFlyLight()
    {
        on = true;

        // Adds (0, 0.5, 0), which BuildObject.CanBuild subtracts again before its nav mesh check.
        Vector3 position = GetAvailablePosition() + Vector3.up / 2f;

        
        if (on) {
            Instantiate(flyLightPrefab, position, Quaternion.identity);
        }
    }

    public void BuildTurret()
    {
        on = true;

        Vector3 position = GetAvailablePosition() + Vector3.up / 2f;

        if (on)
        {
            Instantiate(turretPrefab, position, Quaternion.identity);
        }
    }

    public void BuildTeleport(int num)
    {
        on = true;

        GameObject prefab = teleport1Prefab;
        // Any num other than 2 picks the first teleport.
        if (num == 2)
            prefab = teleport2Prefab;

        Vector3 position = GetAvailablePosition() + Vector3.up / 2f;

        if (on)
        {
            Instantiate(prefab, position, Quaternion.identity);
        }
    }
}
