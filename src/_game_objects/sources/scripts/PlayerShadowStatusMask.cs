/*
 * A bar that shrinks as the shadow timer rises and hides its image and mask while the timer is
 * zero. Its width is (shadowTime - shadowTimer) / shadowTime * startMaskWidth, e.g. 0.75 s of 1.5
 * s gives 150 of 300.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerShadowStatusMask : MonoBehaviour 
{
	public float startMaskWidth = 300.0f;
	
	private RectTransform rectTransform;
	private Image imageMask;
	private Transform image;
	
	void Start () 
	{
		rectTransform = GetComponent<RectTransform>();
		// Needs a direct child named "Image".
		image = transform.FindChild("Image");
		imageMask = GetComponent<Image>();
		
		Vector2 sizeDelta = rectTransform.sizeDelta;
		sizeDelta.x = startMaskWidth;
		rectTransform.sizeDelta = sizeDelta;
	}
	
	void Update () 
	{
		image.gameObject.SetActive(PlayerShadowStatus.shadowTimer != 0.0f);
		imageMask.enabled = PlayerShadowStatus.shadowTimer != 0.0f;
		
		Vector2 sizeDelta = rectTransform.sizeDelta;
		sizeDelta.x = (PlayerShadowStatus.shadowTime - PlayerShadowStatus.shadowTimer) / PlayerShadowStatus.shadowTime * startMaskWidth;
		rectTransform.sizeDelta = sizeDelta;
	}
}
