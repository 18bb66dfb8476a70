/*
 * Base for clickable world objects: subclasses override Interact and keep their running coroutine
 * in coroutine so StopInteraction can cancel it.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractionObject : MonoBehaviour
{
    protected System.Collections.IEnumerator coroutine;

    void Start()
    {
	}

    protected void Init()
    {

    }

    void Update()
    {

    }

    public virtual void Interact()
    {

    }

    public virtual void StopInteraction()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
}
