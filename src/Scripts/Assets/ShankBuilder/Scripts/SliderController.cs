/*
 * Radius slider panel for one light: slider changes reach the light through SetLightObjectRadius.
 * Hide plays an animation before DestroyAfterHide removes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour
{
    public float beginValue;

    private LightObject lightObject;
    private Slider slider;

    void Start()
    {
        slider = GetComponentInChildren<Slider>();
    }

    void Update()
    {

    }

    public void SetLightObject(LightObject lo)
    {
        lightObject = lo;
    }

    public void SetLightObjectRadius()
    {
        // Skips the call until both the light and the slider, which Start finds, are set.
        if (lightObject && slider)
        {
            lightObject.SetRadiusFromSliderValue(slider.value);
        }
    }

    public void Hide()
    {
        GetComponent<Animation>().Play("SliderDisappear");
    }

    public void DestroyAfterHide()
    {
        Destroy(gameObject);
    }
}
