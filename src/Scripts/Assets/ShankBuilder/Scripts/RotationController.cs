/*
 * Draggable on-screen handle that turns a world object around its vertical axis. Each frame it
 * casts a ray from the camera through the handle and points the target's right axis away from the
 * hit point. When the handle is not being dragged, it snaps back to the screen point two units
 * behind the target. It fades in on Start; on Hide it fades out and then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RotationController : MonoBehaviour
{
    private Transform rotationTarget;
    private Vector3 offset;
    private bool continueMoving;
    private Image image;
    private int layerMask;

    void Start()
    {
        continueMoving = false;
        // Raycasts skip the Ignore Raycast and CastShadowsWallsInvisible layers.
        layerMask = ~((1 << LayerMask.NameToLayer("Ignore Raycast")) | (1 << LayerMask.NameToLayer("CastShadowsWallsInvisible")));

        PlaceTargetBehind();

        image = GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine(Appear());
    }

    void Update()
    {
        if (rotationTarget)
        {
            if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, Input.mousePosition))
            {
                // Keeps the grab point under the cursor instead of jumping the handle's centre to
                // it.
                offset = transform.position - Input.mousePosition;
                continueMoving = true;
            }

            if (Input.GetMouseButton(0) && continueMoving)
            {
                transform.position = Input.mousePosition + offset;
            }

            if (Input.GetMouseButtonUp(0))
            {
                continueMoving = false;
            }

            if (!continueMoving)
            {
                PlaceTargetBehind();
            }

            Ray ray = Camera.main.ScreenPointToRay(transform.position);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 50, layerMask))
            {
                Vector3 pos = hit.point;
                // Flattening the hit to the target's height keeps the rotation horizontal.
                pos.y = rotationTarget.position.y;
                rotationTarget.right = rotationTarget.position - pos;
            }
        }
    }

    private void PlaceTargetBehind()
    {
        if (rotationTarget)
        {
            transform.position = Camera.main.WorldToScreenPoint(rotationTarget.position - rotationTarget.right * 2);
        }
    }

    /// <summary>
    /// UIFactory calls this right after instantiation, before Start, so it fetches the Image
    /// itself.
    /// </summary>
    public void SetRotationTarget(Transform rt)
    {
        rotationTarget = rt;

        image = GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 0f);
    }

    public void Hide()
    {
        StartCoroutine(Disappear());
    }

    IEnumerator Appear()
    {
        float t = 0;
        while (t < 1f)
        {
            // Five per second, so a fade in or out takes about 0.2 seconds.
            t += Time.deltaTime * 5f;
            image.color = new Color(1f, 1f, 1f, Mathf.Min(t, 1f));
            yield return null;
        }
    }

    IEnumerator Disappear()
    {
        float t = 1f;
        while (t > 0f)
        {
            t -= Time.deltaTime * 5f;
            image.color = new Color(1f, 1f, 1f, Mathf.Max(t, 0f));
            yield return null;
        }

        Destroy(gameObject);
    }
}
