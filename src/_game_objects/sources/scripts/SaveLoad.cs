/*
 * Save system on PlayerPrefs. Save stamps a time, zeroes the bonus energy and raises OnSave so
 * each subscriber writes its own keys prefixed with the save name. Load and NewGame store the
 * chosen name in "saveToLoad" and reload gameLevel, where objects read it in their Start. Quitting
 * resets the choice to "default".
 */
using UnityEngine;
using System;

public class SaveLoad : MonoBehaviour 
{
	public delegate void SaveAction(string saveName);
	public static event SaveAction OnSave;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetString("saveToLoad", "default");
	}

	public static bool ExistsSave(string saveName)
	{
		// A save counts as existing only if its "Time" key was written.
		return (PlayerPrefs.HasKey(saveName + "Time"));
	}

	public static string GetSaveTime(string saveName)
	{
		return PlayerPrefs.GetString(saveName + "Time");
	}

	public static void Save(string saveName)
	{
		PlayerPrefs.SetInt(saveName + "PlayeradditionalEnergy", 0);
		// Written before OnSave, so the "Time" key marks the slot as used.
		PlayerPrefs.SetString(saveName + "Time", DateTime.Now.ToString("dd/MM/yy HH:mm"));
		OnSave(saveName); 
	}

	public static void Load(string loadName)
	{
		// An unknown slot name falls back to "default", starting a fresh game.
		PlayerPrefs.SetString("saveToLoad", ExistsSave(loadName)? loadName : "default");
		// Flushes to disk before the scene reload.
		PlayerPrefs.Save();
		Application.LoadLevel("gameLevel");
	}

	public static void NewGame()
	{
		PlayerPrefs.SetString("saveToLoad", "default");
		PlayerPrefs.Save();
		Application.LoadLevel("gameLevel");
	}

	public static void Exit()
	{
		Application.Quit();
	}
}
