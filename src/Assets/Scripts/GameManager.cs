/*
 * Holds game-wide upgrade levels, costs and collected puzzle items in static fields, which other
 * code reads through the static helpers. Load fills them from PlayerPrefs in Start, and Save
 * writes them back on SaveLoad.OnSave. Save needs items already built by Load. The M key toggles
 * the child named MUSIC.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	public static int turretShotEnergyCost = 3;
	public static int turretLevel = 1;
	public static int flyLightLevel = 1;
	public static int localTeleportEnergyCost = 10;
	public static int numberOfPuzzles = 12;
	/// <summary>
	/// Indexed by item number minus one, so valid numbers run from 1 to numberOfPuzzles; a value of
	/// 1 marks a collected item.
	/// </summary>
	public static int[] items;

	void Start()
	{
		Load();
	}

	void OnEnable()
	{
		SaveLoad.OnSave += new SaveLoad.SaveAction(Save);
	}
	
	void OnDisable()
	{
		SaveLoad.OnSave -= new SaveLoad.SaveAction(Save);
	}
	
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.M))
		{
			GameObject music = transform.Find("MUSIC").gameObject;
			music.SetActive (!music.activeInHierarchy);
		}
	}

	void Save(string saveName)
	{
		PlayerPrefs.SetInt (saveName + "turretLevel", turretLevel);
		PlayerPrefs.SetInt (saveName + "flyLightLevel", flyLightLevel);

		for(int i=1; i<=numberOfPuzzles; i++)
		{
			PlayerPrefs.SetInt(saveName + "item"+i, items[i-1]);
		}
	}

	void Load()
	{
		string saveToLoad = PlayerPrefs.GetString ("saveToLoad", "default");
		turretLevel = PlayerPrefs.GetInt (saveToLoad + "turretLevel", 1);
		flyLightLevel = PlayerPrefs.GetInt (saveToLoad + "flyLightLevel", 1);

		items = new int[numberOfPuzzles];
		for(int i=1; i<=numberOfPuzzles; i++)
		{
			items[i-1] = PlayerPrefs.GetInt(saveToLoad + "item"+i);
		}
	}

	void SetUpPlayerPrefs()
	{
		for (int i=1; i<=numberOfPuzzles;i++)
		{
			// Writes keys without a save-name prefix.
			if (!PlayerPrefs.HasKey("item" + i))
			{
				PlayerPrefs.SetInt("item"+i, 0);
			}
		}
		PlayerPrefs.Save ();
	}

	public static bool ItemExists(int i)
	{
		return items [i-1] == 1;
	}

	public static void SaveItem(int i)
	{
		items [i-1] = 1;
	}

	public static int GetTurretCost(int shots)
	{
		return shots * turretShotEnergyCost;
	}

	public static int GetTurretShots()
	{
		// Level 1 gives 3 shots and level 3 gives 5; at 3 energy per shot, 5 shots cost 15.
		return 3 + (turretLevel - 1);
	}

	public static int GetFlyLightDuration()
	{
		return flyLightLevel + 5;
	}
}
