/*
 * Static front for the single player. Start stores this transform and its PlayerMove in statics,
 * and the static movement methods forward to PlayerMove only while the fly light is not in use. It
 * also holds the player's energy, shows it on the EnergySlider each frame, and saves and loads it
 * with position and yaw under the save name plus object name. DestroyPlayer plays death once and
 * opens the game-over menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	public int startEnergy = 100;
	/// <summary>
	/// Static and shared; AddEnergy and SubtractEnergy change it with no clamping.
	/// </summary>
	public static int energy;

	private static Transform player;
	private static PlayerMove playerMove;
	private Slider energySlider;

	public static bool alive;

	void Start()
	{
		energy = startEnergy;
		player = transform;
		playerMove = GetComponent<PlayerMove>();
		energySlider = GameObject.Find("EnergySlider").GetComponent<Slider>();
		alive = true;

		Load();
	}

	void Update()
	{
		energySlider.value = energy;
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
		PlayerPrefs.SetInt(saveName + name + "energy", energy);
		PlayerPrefs.SetFloat(saveName + name + "positionX", transform.position.x);
		PlayerPrefs.SetFloat(saveName + name + "positionY", transform.position.y);
		PlayerPrefs.SetFloat(saveName + name + "positionZ", transform.position.z);
		PlayerPrefs.SetFloat(saveName + name + "rotationY", transform.eulerAngles.y);
	}
	
	void Load()
	{
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");

		// Saved energy, or startEnergy if no key exists, plus any stored bonus, e.g. 100 + 0 on a
		// fresh game. SaveLoad.Save resets that bonus to 0.
		energy = PlayerPrefs.GetInt(saveToLoad + name + "energy", startEnergy) + 
				 PlayerPrefs.GetInt(saveToLoad + "PlayeradditionalEnergy", 0);
		// The "default" save keeps the player where the scene placed them.
		if (saveToLoad != "default")
		{
			transform.position = new Vector3(PlayerPrefs.GetFloat(saveToLoad + name + "positionX"),
											 PlayerPrefs.GetFloat(saveToLoad + name + "positionY"),
											 PlayerPrefs.GetFloat(saveToLoad + name + "positionZ"));
			transform.eulerAngles = new Vector3(0, PlayerPrefs.GetFloat(saveToLoad + name + "rotationY"));
			// Warping the agent makes its position match the loaded one rather than path from the
			// old spot.
			transform.GetComponent<NavMeshAgent>().Warp(transform.position);
		}
	}

	public static Transform Get()
	{
		return player;
	}

	public static void SetDestination(Vector3 destination, bool stopInteraction = true)
	{
		if(!FlyLightMove.usingFlyLight)
		{
			playerMove.SetDestination(destination, stopInteraction);
		}
	}

	public static void Stop()
	{
		if(!FlyLightMove.usingFlyLight)
		{
			// Warping to the current position cancels the agent's path in place.
			playerMove.Warp(player.transform.position);
		}
	}

	public static void Warp(Vector3 targetPosition)
	{
		if(!FlyLightMove.usingFlyLight)
		{
			playerMove.Warp(targetPosition);
		}
	}

	public static void LookRotation(Vector3 destination)
	{
		if(!FlyLightMove.usingFlyLight)
		{
			playerMove.LookRotation(destination);
		}
	}

	public static void AddEnergy(int amount)
	{
		energy = energy + amount;
	}

	public static void SubtractEnergy(int amount)
	{
		energy = energy - amount; 
	}

	public static void DestroyPlayer()
	{
		// Guard so the death sound, animation and game-over menu run only once.
		if(!alive)
		{
			return;
		}

		Debug.Log("death");
		player.GetComponentInChildren<Animator>().SetBool("death", true);
		player.GetComponent<AudioSource>().Play();
		alive = false;

		UIFactory.HideAll();
		GameObject.Find("Canvas").GetComponent<UIFactory>().CreateGameOverMenu();
	}
}
