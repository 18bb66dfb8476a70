/*
 * Interaction that toggles a light and lets the player aim it. With the light off, it walks the
 * player or fly light into range, charges 10 energy, turns the light on and opens the rotation
 * handle for the light's parent. With the light on, it walks there, passes a cost of -10 to
 * SubtractEnergy, turns the light off and closes all UI. Both coroutines are stored in coroutine
 * so StopInteraction can cancel the walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotationInteract : InteractionObject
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
        if (!lightObject.IsOn())
        {
            // Only one rotation handle exists at a time, so a request while one is shown does
            // nothing.
            if (!UIFactory.IsRotationShown())
            {
                Player.SetDestination(transform.position, true);
                coroutine = CreateRotation();
                StartCoroutine(coroutine);
            }
        }
        else
        {
            Player.SetDestination(transform.position, true);
            coroutine = TurnOffLights();
            StartCoroutine(coroutine);
        }
    }

    IEnumerator CreateRotation()
    {
        Transform player = Player.Get();

        // When the fly light is in use, distance and facing are measured from it instead of the
        // player.
        if (FlyLightMove.usingFlyLight)
        {
            player = GameObject.FindWithTag("FlyLight").transform;
        }

        // Range is measured to the light object, not to this interaction point.
        while (player && Vector3.Distance(player.position, lightObject.transform.position) > interactionDistance)
        {
            yield return null;
        }

        Player.Stop();
        // The direction is flattened to this object's height, so the player only turns
        // horizontally.
        Player.LookRotation(transform.position - new Vector3(player.position.x, transform.position.y, player.position.z));

        int cost = 10;
        // Energy comes from whichever body is active; e.g. with 8 energy the light stays off and a
        // warning shows.
        if (!FlyLightMove.usingFlyLight)
        {
            if (Player.energy >= cost)
            {
                Player.SubtractEnergy(cost);
                lightObject.TurnOn();
                canvas.CreateRotation(lightObject.transform.parent);
            }
            else
            {
                UINotEnoughEnergyText.ShowMessage();
            }
        }
        else
        {
            if (FlyLight.energy >= cost)
            {
                FlyLight.SubtractEnergy(cost);
                lightObject.TurnOn();
                canvas.CreateRotation(lightObject.transform.parent);
            }
            else
            {
                UINotEnoughEnergyText.ShowMessage();
            }
        }
    }

    IEnumerator TurnOffLights()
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

        Player.Stop();
        Player.LookRotation(transform.position - new Vector3(player.position.x, transform.position.y, player.position.z));

        int cost = -10;
        if (!FlyLightMove.usingFlyLight)
        {
            Player.SubtractEnergy(cost);
        }
        else
        {
            FlyLight.SubtractEnergy(cost);
        }

        lightObject.TurnOff();
        UIFactory.HideAll();
    }
}
