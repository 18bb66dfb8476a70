/*
 * Player-adjustable point light. Every frame, AdjustRadius pushes radius into the particle scale,
 * emission rate, trigger sphere and light range. radius and energy are loaded from PlayerPrefs,
 * keyed by save name plus object name, and written back on SaveLoad.OnSave. Slider use is a pair
 * of calls: GetSliderValue takes an energy snapshot, then SetRadiusFromSliderValue charges or
 * refunds against that snapshot. Particles emit only while a Player-tagged collider is inside.
 */
using UnityEngine;

public class PointLightObject : LightObject
{

    private const float lightRangeScaler = 1f;
    private const float emisionRateScaler = 20f;

    public float maxRadius;
    public float radius;

    private SphereCollider sphereCollider;
    private Light lightComponent;
    private ParticleSystem ps;
    private Transform psTransform;

    private int startPlayerEnergy;
    private int startLightEnergy;

    private Vector3 unitVector = new Vector3(1, 1, 1);

    // Use this for initialization
    void Start()
    {
        Init();

        sphereCollider = GetComponent<SphereCollider>();
        lightComponent = GetComponent<Light>();

        psTransform = transform.FindChild("PS");
        ps = psTransform.GetComponent<ParticleSystem>();
        // Emission starts off; the trigger callbacks toggle it.
        ps.enableEmission = false;

        // Stored values replace the inspector ones, which serve as the fallback when no key
        // exists.
        Load();
    }

    // Update is called once per frame
    void Update()
    {
        AdjustRadius();
    }

    void OnEnable() {
        SaveLoad.OnSave += Save; // subscribe to event
    }

    void OnDisable()
    {
        SaveLoad.OnSave -= Save; // unsubscribe to event
    }

    void Save(string saveName)
    {
        PlayerPrefs.SetFloat(saveName + this.name + "radius", radius);
        PlayerPrefs.SetInt(saveName + this.name + "energy", energy);
    }

    void Load()
    {
        // Keys combine the chosen save name with the object name, so two lights with the same name
        // share keys.
        string saveName = PlayerPrefs.GetString("saveToLoad", "default");
        radius = PlayerPrefs.GetFloat(saveName + this.name + "radius", radius);
        energy = PlayerPrefs.GetInt(saveName + this.name + "energy", energy);
    }

    void AdjustRadius() {
        psTransform.localScale = unitVector * radius;
        // For example, radius 2 gives 40 particles per second.
        ps.emissionRate = radius * emisionRateScaler;
        sphereCollider.radius = radius;
        lightComponent.range = radius * lightRangeScaler;
    }

    public override bool IsInRange(Vector3 target)
    {
        return Vector3.Distance(target, transform.position) <= radius;
    }

    public override bool IsOnStraightLine(Vector3 target)
    {
        Debug.DrawLine(transform.position, target);
        if (Physics.Linecast(transform.position, target, layerMask))
            return false;
        return true;
    }

    public override float GetSliderValue()
    {
        // The snapshot uses fly-light energy while the fly light is active, otherwise the
        // player's; it must be taken before SetRadiusFromSliderValue, which charges relative to
        // it.
        startPlayerEnergy = Player.energy;
        if (FlyLightMove.usingFlyLight)
            startPlayerEnergy = FlyLight.energy;
        startLightEnergy = energy;

        return radius / maxRadius;
    }

    public override float GetMinSliderValue()
    {
        // The minimum is the current value, and calling it also refreshes the snapshot.
        return GetSliderValue();
    }

    public override float GetMaxRadius()
    {
        return maxRadius;
    }

    public override void SetRadiusFromSliderValue(float sliderValue)
    {
        int maxEnergy = 0;
        // Energy steps by fifths: 0.5 gives 3, 0.85 gives 5, and anything below 0.01 gives 0.
        if (sliderValue >= 0.80f)
            maxEnergy = 5;
        else if (sliderValue >= 0.6f)
            maxEnergy = 4;
        else if (sliderValue >= 0.4f)
            maxEnergy = 3;
        else if (sliderValue >= 0.2f)
            maxEnergy = 2;
        else if (sliderValue >= 0.01f)
            maxEnergy = 1;

        // The cost is the change from the snapshot light energy, so lowering the slider gives a
        // negative cost and refunds energy. Example: player 4, light 2, slider 0.7 gives maxEnergy
        // 4 and cost 2, leaving the player 2 and radius 0.7 × maxRadius. If unaffordable, nothing
        // changes.
        if (startPlayerEnergy >= maxEnergy - startLightEnergy)
        {
            energy = maxEnergy;
            radius = maxRadius * sliderValue;
            if (FlyLightMove.usingFlyLight)
                FlyLight.energy = startPlayerEnergy - (maxEnergy - startLightEnergy); 
            else
                Player.energy = startPlayerEnergy - (maxEnergy - startLightEnergy);
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            ps.enableEmission = true;
        }

    }

    void OnTriggerExit(Collider other)
    {

        if (other.tag == "Player")
        {
            ps.enableEmission = false;
        }
    }
}
