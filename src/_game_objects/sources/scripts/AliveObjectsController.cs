/*
 * While enabled, it subscribes to SaveLoad.OnSave. On each save it writes 0 under the save name
 * plus object name plus "alive" for every name in the shared static list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AliveObjectsController : MonoBehaviour 
{
	/// <summary>
	/// Static, so the list outlives scene reloads and is shared by all instances.
	/// </summary>
	public static List<string> allObjectNames = new List<string>();

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnEnable()
	{
		SaveLoad.OnSave += Save;
	}

	void OnDisable()
	{
		SaveLoad.OnSave -= Save;
	}

	void Save(string saveName)
	{
		foreach(string objectName in allObjectNames)
		{
			PlayerPrefs.SetInt(saveName + objectName + "alive", 0);
		}
	}
}
