/*
 * At Start, caches every LightObject in the scene. It then answers whether any of them lights a
 * point, and build placement uses that answer as the allowed area.
 */
using UnityEngine;

public class LightsController : MonoBehaviour {

    private static LightObject[] lights;

	void Start () {
        lights = (LightObject[]) FindObjectsOfType(typeof(LightObject));
    }

	void Update () {
	
	}

    /// <summary>
    /// Only lights that existed when Start ran are checked, and Start must have run before the
    /// first call.
    /// </summary>
    public static bool CanMoveTo(Vector3 target)
    {
        foreach (LightObject lightObject in lights)
        {
            // Range is checked first, so the raycast runs only for lights close enough.
            if (lightObject.IsInRange(target) && lightObject.IsOnStraightLine(target))
                return true;
        }

        return false;
    }
}
