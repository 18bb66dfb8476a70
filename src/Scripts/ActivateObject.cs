using UnityEngine;

/// <summary>
/// Base for toggleable objects. Both methods do nothing unless overridden.
/// </summary>
public class ActivateObject : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update ()
	{
		
	}

	// Reverse the state of the toggleable object
	public virtual void Activate()
	{}

	// Set the object to non-toggeable state
	public virtual void Deactivate()
	{}
}
