/*
 * While LightsController reports the player's position as not movable-to, a static timer runs; at
 * shadowTime (1.5 s) the player dies. Any other frame resets it to zero. The light and mask
 * scripts read the timer to show it.
 */
using UnityEngine;

public class PlayerShadowStatus : MonoBehaviour 
{
	public static float shadowTime = 1.5f;
	public static float shadowTimer;
	
	void Start () 
	{
		shadowTimer = 0.0f;
	}
	
	void Update () 
	{
		if(!LightsController.CanMoveTo(transform.position))
		{
			TickTimer();
		}
		else
		{
			ResetTimer();
		}
	}
	
	void TickTimer()
	{
		shadowTimer = shadowTimer + Time.deltaTime;
		// Keeps calling DestroyPlayer on later frames; Player.alive makes those calls no-ops.
		if(shadowTimer >= shadowTime)
		{
			Player.DestroyPlayer();
		}
	}
	
	void ResetTimer()
	{
		if(shadowTimer != 0.0f)
		{
			shadowTimer = 0.0f;
		}
	}
}
