/*
 * Fades a light from black to red as the shadow timer fills, e.g. 0.75 s of 1.5 s gives the
 * halfway colour.
 */
using UnityEngine;

public class PlayerShadowStatusLight : MonoBehaviour 
{
	private Light deathLight;
	
	void Start () 
	{
		deathLight = GetComponent<Light>();
	}
	
	void Update () 
	{
		deathLight.color = Color.Lerp(Color.black, Color.red, PlayerShadowStatus.shadowTimer / PlayerShadowStatus.shadowTime);
	}
}
