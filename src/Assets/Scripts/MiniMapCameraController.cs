/*
 * Runs the minimap camera in two modes: a small corner view that follows a chase transform, and an
 * opened, centred view that the player pans by left-dragging. Show points the camera at another
 * transform for 3 s. The opened flag and the camera are static, so other code can check the state
 * and whether the mouse is over the map; both need Start to have run first.
 */
using UnityEngine;

public class MiniMapCameraController : MonoBehaviour
{
	private const float ratio = 4f / 3f;
	private const float dragSpeed = 0.05f;

	public Transform target;
	public static bool opened;

	private Rect openedSize;
	private Rect closedSize;
	private float upPosition;
	private bool dragging;
	private Vector3 previousPosition;
	private static Camera miniMapCamera;
	private Transform chase;

	void Start () 
	{
		// The inspector target becomes the chase transform, and target is then used only by Show.
		chase = target;
		target = null;
		dragging = false;
		upPosition = transform.position.y;
		miniMapCamera = GetComponent<Camera>();

		float percentageHeight = 1f / 4f;
		// Keeps a 4:3 viewport. At 1920x1080 the width is 1080 * 0.25 * 4/3 / 1920 = 0.1875, which
		// places the closed map at x 0.8125, y 0.75.
		float widthRatio = Screen.height * percentageHeight * ratio / Screen.width;
		closedSize = new Rect(1 - widthRatio, 1 - percentageHeight, widthRatio, percentageHeight);

		float percentageHeight2 = 0.85f;
		float widthRatio2 = Screen.height * percentageHeight2 * ratio / Screen.width;
		openedSize = new Rect((1 - widthRatio2) / 2, (1 - percentageHeight2) / 2, widthRatio2, percentageHeight2);
		Close();
	}
	
	void Update ()
	{
		if(opened)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Close();
			}

			if(Input.GetMouseButtonDown(0))
			{
				if(!MouseIsOverMiniMap())
				{
					Close();
				}
				// Dragging starts even after a click outside the map has closed it.
				dragging = true;
				previousPosition = Input.mousePosition;
			}
			if(Input.GetMouseButton(0) && dragging)
			{
				Vector3 newPosition = Input.mousePosition;
				// Moves opposite to the mouse, so the map follows the cursor; 0.05 world units per
				// pixel.
				transform.Translate((previousPosition - newPosition) * dragSpeed);
				previousPosition = newPosition;
			}
			if(Input.GetMouseButtonUp(0))
			{
				dragging = false;
			}
		}
		else if(target)
		{
			transform.position = Vector3.Lerp(transform.position, target.position + Vector3.up * upPosition, Time.deltaTime * 5.0f);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, chase.position + Vector3.up * upPosition, Time.deltaTime * 5.0f);
		}
	}

	public void SwitchTo(Transform newTarget)
	{
		chase = newTarget;
	}

	public void Show(Transform newTarget)
	{
		target = newTarget;	
		Invoke ("ResetTarget", 3f);
	}

	void ResetTarget()
	{
		target = null;
	}

	public static bool MouseIsOverMiniMap()
	{
		return miniMapCamera.pixelRect.Contains(Input.mousePosition);
	}

	public void Open()
	{
		UIFactory.HideAll ();
		opened = true;
		miniMapCamera.rect = openedSize;
	}

	public void Close()
	{
		opened = false;
		miniMapCamera.rect = closedSize;
	}
}
