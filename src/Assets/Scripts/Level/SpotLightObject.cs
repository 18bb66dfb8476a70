/*
 * Spot light that lights a point only when on, within radius, and inside a cone of half its spot
 * angle with no shadow-casting geometry in between. Turning on or off sets or zeroes the light
 * range and trigger radius and toggles the arc particles. Radius, energy, the on flag and the
 * parent's Y rotation are saved and loaded under keys built from the save name and the
 * grandparent's name; the parent is the part that rotates.
 */
using UnityEngine;

public class SpotLightObject : LightObject
{

    private const float lightRangeScaler = 1f;

    public float radius;
    
    private float halfOfSpotAngle;
    private bool on;
    private ParticleSystem psArc;

    private Light lightComponent;
    private SphereCollider sphereCollider;

    // Use this for initialization
    void Start()
    {
        Init();

        lightComponent = GetComponent<Light>();
        sphereCollider = GetComponent<SphereCollider>();

        // With spotAngle 60, for example, points 30° or more off forward are unlit.
        halfOfSpotAngle = lightComponent.spotAngle / 2f;

        psArc = transform.FindChild("PSArc").GetComponent<ParticleSystem>();

        // Starts from off; Load then applies the stored on flag.
        TurnOff();

        Load();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable() {
        SaveLoad.OnSave += Save; // subscribe to event
    }

    void OnDisable()
    {
        SaveLoad.OnSave -= Save; // unsubscribe to event
    }

    void Save(string saveName) {
        PlayerPrefs.SetFloat(saveName + transform.parent.parent.name + "radius", radius);
        PlayerPrefs.SetInt(saveName + transform.parent.parent.name + "energy", energy);
        PlayerPrefs.SetInt(saveName + transform.parent.parent.name + "on", on ? 1 : 0);
        PlayerPrefs.SetFloat(saveName + transform.parent.parent.name + "rotationY", transform.parent.localEulerAngles.y);
    }

    void Load()
    {
        string saveName = PlayerPrefs.GetString("saveToLoad", "default");
        radius = PlayerPrefs.GetFloat(saveName + transform.parent.parent.name + "radius", radius);
        energy = PlayerPrefs.GetInt(saveName + transform.parent.parent.name + "energy", energy);
        // A missing "on" key reads as 0, so the light stays off by default.
        if (PlayerPrefs.GetInt(saveName + transform.parent.parent.name + "on") == 1)
            TurnOn();
        else
            TurnOff();
        // A missing rotation key resets the parent to 0° around Y.
        transform.parent.localEulerAngles = new Vector3(0f, PlayerPrefs.GetFloat(saveName + transform.parent.parent.name + "rotationY", 0f), 0f);
    }

    public override bool IsInRange(Vector3 target)
    {
        // An off light never counts as in range.
        return on && Vector3.Distance(target, transform.position) <= radius;
    }

    public override bool IsOnStraightLine(Vector3 target)
    {
        // The cone test runs before the raycast and can skip it.
        if (Vector3.Angle(target - transform.position, transform.forward) >= halfOfSpotAngle)
            return false;
        Debug.DrawLine(transform.position, target);
        if (Physics.Linecast(transform.position, target, layerMask))
            return false;
        return true;
    }

    public override void TurnOn() {
        on = true;
        lightComponent.range = radius * lightRangeScaler;
        sphereCollider.radius = radius;
        psArc.enableEmission = true;
    }

    public override void TurnOff() {
        on = false;
        lightComponent.range = 0f;
        sphereCollider.radius = 0f;
        psArc.enableEmission = false;
    }

    public override bool IsOn()
    {
        return on;
    }

    void OnTriggerEnter(Collider other)
    {

        // Entry shows the arc only when the light is on; exit always hides it.
        if (other.tag == "Player" && on)
        {
            psArc.enableEmission = true;
        }

    }

    void OnTriggerExit(Collider other)
    {

        if (other.tag == "Player")
        {
            psArc.enableEmission = false;
        }
    }
}
