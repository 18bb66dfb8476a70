/*
 * Starts the game host against a temporary prefs file and runs text commands through Host.Execute,
 * joining their outputs into one string. Start deletes that file unless keepPrefs is set, so saves
 * survive only a deliberate restart, and it sets PLAYERPREFS_FILE before resetting the engine and
 * starting the host. Test parallelization is turned off because every test shares this engine,
 * player and prefs file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does (the example's own builders) and types the same commands a player would.
public static class Game
{
	public static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "shankbuilder-tests.prefs");

	public static void Start(bool keepPrefs = false)
	{
		if (!keepPrefs)
		{
			File.Delete(prefsFile);
		}
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Engine.Reset();
		Host.Start();
	}

	public static void NewGame()
	{
		Start();
		Do("wait 0.5", "press NewGame", "wait 0.5");
	}

	public static string Do(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
		{
			output += Host.Execute(command);
		}
		return output;
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static Vector3 PlayerAt
	{
		get { return Player.Get().position; }
	}

	/// <summary>
	/// Distance on the ground plane, ignoring y.
	/// </summary>
	public static float Flat(Vector3 a, float x, float z)
	{
		return new Vector2(a.x - x, a.z - z).magnitude;
	}
}
