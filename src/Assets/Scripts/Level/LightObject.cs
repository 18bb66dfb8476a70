/*
 * Base class for level lights. Its defaults say a point is neither in range nor lit, return zero
 * for the slider queries, and treat turning on or off as a no-op; subclasses override these. Init
 * builds the mask of shadow-casting ground and wall layers that subclasses use for line-of-sight
 * tests.
 */
using UnityEngine;

public class LightObject : MonoBehaviour
{

    public int energy;

    protected int layerMask;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void Init()
    {
        // One bit per named layer; layers 8, 9 and 10, for example, would give 0x700.
        layerMask = (1 << LayerMask.NameToLayer("CastShadowsGround")) | (1 << LayerMask.NameToLayer("CastShadowsWalls")) | (1 << LayerMask.NameToLayer("CastShadowsWallsInvisible"));
    }

    public virtual bool IsInRange(Vector3 target)
    {
        return false;
    }

    public virtual bool IsOnStraightLine(Vector3 target)
    {
        return false;
    }

    public virtual float GetSliderValue()
    {
        return 0f;
    }

    public virtual float GetMinSliderValue()
    {
        return 0f;
    }

    public virtual float GetMaxRadius()
    {
        return 0f;
    }

    public virtual void SetRadiusFromSliderValue(float sliderValue)
    {

    }

    public virtual void TurnOn()
    {

    }

    public virtual void TurnOff()
    {

    }

    public virtual bool IsOn()
    {
        return false;
    }
}
