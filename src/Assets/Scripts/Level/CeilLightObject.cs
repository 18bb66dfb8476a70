/*
 * Ceiling light whose radius drives both its trigger sphere and its light range. TurnOff zeroes
 * both, TurnOn restores them, and the inspector's `on` value picks the starting state.
 * LightsController combines IsInRange and IsOnStraightLine to decide whether a point is lit.
 */
using UnityEngine;

public class CeilLightObject : LightObject
{

    private const float lightRangeScaler = 1f;

    public float radius;

    private SphereCollider sphereCollider;
    private Light lightComponent;

    public bool on;

    // Use this for initialization
    void Start()
    {
        // Must run first; it fills the layerMask that IsOnStraightLine tests against.
        Init();

        sphereCollider = GetComponent<SphereCollider>();
        lightComponent = GetComponent<Light>();

        sphereCollider.radius = radius;
        lightComponent.range = radius * lightRangeScaler;

        if (on)
            TurnOn();
        else
            TurnOff();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override bool IsInRange(Vector3 target)
    {
        // Unlike the spot light, this range test ignores `on`.
        return Vector3.Distance(target, transform.position) <= radius;
    }

    public override bool IsOnStraightLine(Vector3 target)
    {
        Debug.DrawLine(transform.position, target);
        // Any shadow-casting ground or wall between the light and the point means the point is
        // shaded.
        if (Physics.Linecast(transform.position, target, layerMask))
            return false;
        return true;
    }

    public override void TurnOn()
    {
        on = true;
        lightComponent.range = radius * lightRangeScaler;
        sphereCollider.radius = radius;
    }

    public override void TurnOff()
    {
        on = false;
        lightComponent.range = 0f;
        sphereCollider.radius = 0f;
    }
}
