using UnityEngine;

public class _GM : MonoBehaviour
{
	public static int[,] map;
	public static int mapSizeX = 50; 
	public static int mapSizeY = 50; 
	public static int tileSize = 1;

	void Start()
	{
		// Every cell starts at 0, which the old pathfinder treats as walkable.
		map = new int[mapSizeX, mapSizeY];
	}

	/// <summary>
	/// P or Pause toggles the time scale between 0 and 1.
	/// </summary>
	void Update()
	{
		// pause or resume the game by pressing P or Pause/Break
		if (Input.GetKeyDown (KeyCode.P) || Input.GetKeyDown (KeyCode.Pause))
			Time.timeScale = Time.timeScale == 0 ? 1 : 0;
	}
}
