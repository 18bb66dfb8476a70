/*
 * Keeps the camera trailing a target at a fixed offset and lets the player orbit it around the
 * vertical axis with the arrow keys or a right-button drag. Start places and aims the camera, then
 * restores any saved rotation. Update eases toward the target and applies input each frame. While
 * enabled, it answers SaveLoad.OnSave by storing its Euler angles under keys built from the save
 * name and this object's name.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	public Vector3 offset;
	public float rotateSpeed;
	public Transform target;
	private Vector2 mouseDown;
	
	// Use this for initialization
	void Start () 
	{
		transform.position = target.position + offset;
		transform.LookAt(target);
		Load ();
	}
	
	void Update()
	{
		if(target)
		{
			// The blend factor is deltaTime * 5, so at 60 fps about 8% of the remaining gap is
			// closed each frame.
			transform.position = Vector3.Lerp(transform.position, target.position + offset, Time.deltaTime
		                                                                     * 5.0f);
			Rotate();
		}
	}

	void OnEnable()
	{
		SaveLoad.OnSave += new SaveLoad.SaveAction(Save);
	}
	
	void OnDisable()
	{
		SaveLoad.OnSave -= new SaveLoad.SaveAction(Save);
	}

	void Save(string saveName)
	{
		PlayerPrefs.SetFloat (saveName + name + "rotationX", transform.eulerAngles.x);
		PlayerPrefs.SetFloat (saveName + name + "rotationY", transform.eulerAngles.y);
		PlayerPrefs.SetFloat (saveName + name + "rotationZ", transform.eulerAngles.z);
	}
	
	void Load()
	{
		string saveToLoad = PlayerPrefs.GetString ("saveToLoad", "default");
		// "default" is the fallback when no save is selected, and in that case the scene's
		// rotation is kept.
		if(saveToLoad != "default")
		{
			transform.eulerAngles = new Vector3(PlayerPrefs.GetFloat (saveToLoad + name + "rotationX"),
			                                    PlayerPrefs.GetFloat (saveToLoad + name + "rotationY"),
			                                    PlayerPrefs.GetFloat (saveToLoad + name + "rotationZ"));
		}
	}
	
	void Rotate()
	{
		if (Input.GetKey (KeyCode.LeftArrow)) 
		{
			transform.RotateAround(target.position,new Vector3(0f,1f,0f), rotateSpeed * Time.deltaTime);
		}
		
		if (Input.GetKey (KeyCode.RightArrow))
		{
			transform.RotateAround(target.position,new Vector3(0f,1f,0f), -rotateSpeed * Time.deltaTime);
		}

		if(Input.GetMouseButtonDown(1))
		{
			// Storing the press position lets the drag below use the mouse's horizontal change
			// since the previous frame, which is then damped by dividing by 10.
			mouseDown = Input.mousePosition;
		}

		if(Input.GetMouseButton(1))
		{
			float dx = Input.mousePosition.x - mouseDown.x;
			mouseDown = Input.mousePosition;
			transform.RotateAround(target.position, new Vector3(0f, 1f, 0f), rotateSpeed * Time.deltaTime*dx/10);

		}
	}

	public void SwitchTo(Transform newTarget)
	{
		target = newTarget;
	}
}
