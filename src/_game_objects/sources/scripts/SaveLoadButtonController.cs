using UnityEngine;
using UnityEngine.UI;

public class SaveLoadButtonController : MonoBehaviour 
{
	public int saveNum;

	// Use this for initialization
	void Start () 
	{
		// The object name is the slot key, and empty slots keep their default label.
		if(SaveLoad.ExistsSave(name))
		{
			GetComponentInChildren<Text>().text = "Save #" + saveNum + "\nTime: " + SaveLoad.GetSaveTime(name);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
