/*
 * Checks the camera, the minimap, pause, the music key and the older grid walker. The first three
 * tests start from Game.NewGame and move the player by clicking ground points. The last test
 * resets the engine and builds its own small scene, so it depends on nothing from the level.
 */
using UnityEngine;
using Xunit;

// Camera, minimap, pause and music, the old grid walk.
public class CameraTests
{
	[Fact]
	public void CameraFollowsThePlayerAndTurns()
	{
		Game.NewGame();
		Game.Do("click 8 0", "wait 3");
		Transform cam = Camera.main.transform;
		Assert.True(Game.Flat(cam.position, 8f, 0f) < 0.1f);
		// The camera hovers 10 units above the player, compared to two decimal places.
		Assert.Equal(Game.PlayerAt.y + 10f, cam.position.y, 2);
		float turn = cam.eulerAngles.y;
		Game.Do("key LeftArrow");
		// DeltaAngle keeps a turn across 0/360 degrees from looking like a turn of almost 360.
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(turn, cam.eulerAngles.y)) > 1f);
		turn = cam.eulerAngles.y;
		// The right-button drag of 100 pixels turns the view. The click after it still reaches 10,
		// 2 because the host converts world points through the turned main camera.
		Game.Do("rdrag 100", "click 10 2", "wait 1");
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(turn, cam.eulerAngles.y)) > 10f);
		Assert.True(Game.Flat(Game.PlayerAt, 10f, 2f) < 0.1f);
	}

	[Fact]
	public void MiniMapFollowsOpensDragsAndCloses()
	{
		Game.NewGame();
		Game.Do("click 8 0", "wait 3");
		Transform map = GameObject.FindWithTag("MiniMap").transform;
		Assert.True(Game.Flat(map.position, 8f, 0f) < 0.1f);
		Game.Do("press MiniMapButton", "wait 0.2");
		Assert.True(MiniMapCameraController.opened);
		Assert.True(map.GetComponent<Camera>().rect.height > 0.8f);
		// Dragging on the opened map pans it more than 0.5 units off the player without moving the
		// player.
		Game.Do("drag MiniMapCamera 10 2");
		Assert.True(MiniMapCameraController.opened);
		Assert.True(Game.Flat(map.position, 8f, 0f) > 0.5f);
		Assert.True(Game.Flat(Game.PlayerAt, 8f, 0f) < 0.05f);
		Game.Do("key Escape");
		Assert.False(MiniMapCameraController.opened);
		Assert.False(UIFactory.IsEscMenuShown());
		Game.Do("press MiniMapButton", "wait 0.2", "click -3 0");
		Assert.False(MiniMapCameraController.opened);
	}

	[Fact]
	public void PauseStopsTheGameAndMSwitchesTheMusic()
	{
		Game.NewGame();
		// While paused, timeScale is 0 and the click leaves the player at 0, 0. Once Pause
		// resumes, the same pending walk moves the player more than 1 unit.
		Game.Do("key P", "click 5 0", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Game.Flat(Game.PlayerAt, 0f, 0f) < 0.05f);
		Game.Do("key Pause", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.Flat(Game.PlayerAt, 0f, 0f) > 1f);
		Game.Do("key M");
		Assert.Null(GameObject.Find("MUSIC"));
		Game.Do("key M");
		Assert.NotNull(GameObject.Find("MUSIC"));
	}

	[Fact]
	public void OldGridWalkTakesTheShortestFreePath()
	{
		// A stand-alone scene: a 50 by 50 floor, a camera, a grid walker and a _GM.
		Engine.Reset();
		Engine.RegisterScene("grid", () =>
		{
			new GameObject("_GM").AddComponent<_GM>();
			GameObject floor = new GameObject("floor");
			floor.tag = "Ground";
			floor.transform.position = new Vector3(25f, -0.5f, 25f);
			floor.AddComponent<BoxCollider>().size = new Vector3(50f, 1f, 50f);
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(5f, 10f, 5f);
			cam.AddComponent<Camera>();
			GameObject walker = new GameObject("walker");
			walker.transform.position = new Vector3(2.5f, 0f, 2.5f);
			walker.AddComponent<PlayerMoveOld>().speed = 2;
		});
		Engine.LoadScene("grid");
		Game.Do("wait 0.1");
		// Marks map cells [4, 0] to [4, 4] with 1. The test expects these cells to block the
		// straight line from x 2.5 to x 6.5, so the walker passes z 3.5 to get round.
		for (int z = 0; z <= 4; z++)
		{
			_GM.map[4, z] = 1;
		}
		Transform walker = GameObject.Find("walker").transform;
		Game.Do("click 6.5 2.5", "wait 1");
		Assert.True(walker.position.z > 3.5f);
		Game.Do("wait 10");
		Assert.True(walker.position == new Vector3(6.5f, 0f, 2.5f));
		walker.position = new Vector3(49.5f, 0f, 49.5f);
		// The camera is moved so the click can land on screen. At 40 pixels a unit on an 800 by
		// 600 screen, the view spans 10 units either side in x and 7.5 in z, so from 45, 45 it
		// reaches the corner at 47.5, 48.5.
		Camera.main.transform.position = new Vector3(45f, 10f, 45f);
		Game.Do("click 47.5 48.5", "wait 3");
		Assert.True(walker.position == new Vector3(47.5f, 0f, 48.5f));
	}
}
