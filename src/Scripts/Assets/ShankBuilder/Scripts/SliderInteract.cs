/*
 * Opens the radius slider for the parent light. Interact walks the player toward this point. Once
 * the player or active fly light is within interactionDistance of the light, the player turns and
 * the canvas creates the slider. No energy is charged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SliderInteract : InteractionObject
{
    public float interactionDistance;

    private LightObject lightObject;
    private UIFactory canvas;

    void Start()
    {
        Init();
        lightObject = GetComponentInParent<LightObject>();
        canvas = GameObject.Find("Canvas").GetComponent<UIFactory>();
    }

    void Update()
    {

    }

    public override void Interact()
    {
        // Only one slider can be open at a time.
        if (!UIFactory.IsSliderShown())
        {
            Player.SetDestination(transform.position, true);
            coroutine = CreateSlider();
            StartCoroutine(coroutine);
        }
    }

    IEnumerator CreateSlider()
    {
        Transform player = Player.Get();

        if (FlyLightMove.usingFlyLight)
        {
            player = GameObject.FindWithTag("FlyLight").transform;
        }

        while (player && Vector3.Distance(player.position, lightObject.transform.position) > interactionDistance)
        {
            yield return null;
        }

        Player.LookRotation(-transform.root.forward);
        canvas.CreateSlider(lightObject);
    }
}
