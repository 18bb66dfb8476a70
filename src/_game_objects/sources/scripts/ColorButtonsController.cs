/*
 * A screen-space colour picker attached to a floor lamp that follows the lamp's screen position
 * every frame. Press parses an "r,g,b" string in the 0-255 range, applies it to the lamp's
 * FloorColorLampController, then hides all UI. Hide plays the disappear animation only after
 * EnableClose has been called, and DestroyAfterHide removes the object.
 */
using UnityEngine;

public class ColorButtonsController : MonoBehaviour 
{
	private Transform colorLamp;
	private bool enableClose;

	// Use this for initialization
	void Start () 
	{
		enableClose = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CenterOnLamp();
	}
	
	void CenterOnLamp()
	{
		if(colorLamp)
		{
			transform.position = Camera.main.WorldToScreenPoint(colorLamp.position);
		}
	}
	
	public void SetColorLamp(Transform target)
	{
		colorLamp = target;
		CenterOnLamp();
	}

	public void Hide()
	{
		// Until EnableClose has run, Hide does nothing at all.
		if(enableClose)
		{
			GetComponent<Animation>().Play("ColorButtonsDisappear");
		}
	}

	public void EnableClose()
	{
		enableClose = true;
	}

	public void DestroyAfterHide()
	{
		Object.Destroy(gameObject);
	}

	public void Press(string color)
	{
		// For example "255,128,0" becomes (1, 0.502, 0). float.Parse uses the current culture's
		// number format.
		string[] parsedColor = color.Split( new char[] { ',' });

		float r = (float.Parse(parsedColor[0]) / 255.0f);
		float g = (float.Parse(parsedColor[1]) / 255.0f);
		float b = (float.Parse(parsedColor[2]) / 255.0f);

		colorLamp.GetComponent<FloorColorLampController>().SetColor(new Color(r, g, b));
		UIFactory.HideAll();
	}
}
