/*
 * Shows a translucent hologram material on the building, green while the parent BuildObject's
 * CanBuild passes and red otherwise, checked every frame. SetNormalMaterial puts the final
 * material back, and the builder then disables this component so tinting stops.
 */
using UnityEngine;

public class BuildObjectHologramMaterial : MonoBehaviour {

    public Material normalMaterial;
    public Material hologramMaterial;
    private Color red = new Color(1f, 0f, 0f, 0.3f);
    private Color green = new Color(0f, 1f, 0f, 0.3f);

    private BuildObject buildObject;
    private Renderer rend;

    // Use this for initialization
    void Start () {
        buildObject = GetComponentInParent<BuildObject>();
        rend = GetComponent<Renderer>();
        // Assigning through rend.material gives this renderer its own instance, so tinting does
        // not spread to other objects.
        rend.material = hologramMaterial;
    }
	
	// Update is called once per frame
	void Update () {
        if (buildObject.CanBuild())
        {
            rend.material.color = green;
        }
        else
        {
            rend.material.color = red;
        }
    }

    public void SetNormalMaterial() {
        rend.material = normalMaterial;
    }
}
