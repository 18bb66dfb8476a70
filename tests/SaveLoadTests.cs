/*
 * Drives the escape menu and the save and load slots, checking that a loaded slot brings back
 * energy, position, switches, gates and camera turn, both in the same run and after a restart that
 * keeps the prefs file. The rules tests check what a load keeps: picked-up items stay gone, gifts
 * stay, a built turret is removed with its cost refunded, and a power-up is not applied twice.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Esc menu, save and load.
public class SaveLoadTests
{
	[Fact]
	public void EscapeMenuContinuesStartsAfreshAndExits()
	{
		Game.NewGame();
		Game.Do("key Escape", "wait 0.5");
		Assert.True(UIFactory.IsEscMenuShown());
		Game.Do("press Continue", "wait 1");
		Assert.False(UIFactory.IsEscMenuShown());
		// Escape with the action menu open closes it without opening the escape menu; the menu
		// button opens the escape menu instead.
		Game.Do("key Tab", "wait 0.5", "key Escape", "wait 1");
		Assert.False(UIFactory.IsMenuShown() || UIFactory.IsEscMenuShown());
		Game.Do("key Tab", "wait 0.5", "press menu", "wait 1");
		Assert.True(UIFactory.IsEscMenuShown());
		Game.Do("press Continue", "wait 1");
		Game.Do("click 3 2", "wait 1.5", "key Escape", "wait 0.5", "press NewGame", "wait 0.5");
		Assert.True(Game.Flat(Game.PlayerAt, 0f, 0f) < 0.05f);
		// Exit stops the engine, and the prefs file then holds a saveToLoad entry set to default.
		Game.Do("key Escape", "wait 0.5", "press Exit");
		Assert.False(Engine.running);
		Assert.Contains("s\tsaveToLoad\tdefault", File.ReadAllText(Game.prefsFile));
	}

	[Fact]
	public void SavedSlotRestoresTheLevelInTheSameRunAndAfterARestart()
	{
		Game.NewGame();
		// The button at 18 -2 costs 5 energy; LeftArrow turns the camera, whose yaw is kept for
		// comparison.
		Game.Do("click 18 -4", "wait 6", "click 18 -2", "wait 1", "key LeftArrow");
		Assert.Equal(95, Player.energy);
		float turn = Camera.main.transform.eulerAngles.y;
		// Opening the save screen again after saving lets the slot's label be read.
		Game.Do("key Escape", "wait 0.5", "press Save", "wait 1", "press Slot1", "wait 1", "key Escape", "wait 0.5", "press Save", "wait 1");
		Assert.StartsWith("Save #1\nTime: ", GameObject.Find("Slot1").GetComponentInChildren<UnityEngine.UI.Text>().text);
		// These moves bring energy back to 100, so 95 after loading can only come from the slot.
		Game.Do("key Escape", "wait 1", "click 18 -4", "wait 3", "click 10 0", "wait 3");
		Assert.Equal(100, Player.energy);
		for (int run = 0; run < 2; run++)
		{
			Game.Do("key Escape", "wait 0.5", "press Load", "wait 1", "press Slot1", "wait 0.5");
			Assert.Equal(95, Player.energy);
			Assert.True(Game.Flat(Game.PlayerAt, 18f, -2f) < 0.05f);
			Assert.True(GameObject.Find("button1").GetComponent<ButtonInteract>().on);
			Assert.Equal("gateOpened", GameObject.Find("gate1").GetComponentInChildren<SpriteRenderer>().sprite.name);
			Assert.Equal(turn, Camera.main.transform.eulerAngles.y, 2);
			// Restarting with keepPrefs keeps the saved slot on disk; the next pass presses Escape
			// on the start screen, which ignores it, and loads through the start screen's Load
			// button.
			Game.Start(true);
			Game.Do("wait 0.5");
		}
		// Slot2 was never written, since NewGame deleted the prefs file, so loading it gives a
		// fresh level.
		Game.Do("press Load", "wait 1", "press Slot2", "wait 0.5");
		Assert.Equal(100, Player.energy);
		Assert.False(GameObject.Find("button1").GetComponent<ButtonInteract>().on);
	}
}

public class SaveLoadRulesTests
{
	[Fact]
	public void PickedUpThingsStayGoneGiftsStayAndBuiltOnesComeBackAsEnergy()
	{
		Game.NewGame();
		PuzzleTests.SolveLamps("Blue");
		Game.Do("click 58 -1", "wait 2", "click 66 4", "wait 4", "key Tab", "wait 0.5", "press turret", "wait 0.5", "press Accept", "wait 2");
		// Solving the lamps, taking item1 and building a turret leave 86 energy.
		Assert.Equal(86, Player.energy);
		Game.Do("key Escape", "wait 0.5", "press Save", "wait 1", "press Slot1", "wait 1", "key Escape", "wait 0.5", "press Load", "wait 1", "press Slot1", "wait 0.5");
		Assert.Null(GameObject.Find("item1"));
		Assert.True(GameManager.ItemExists(1));
		Assert.Null(GameObject.Find("turret(Clone)"));
		// The turret's cost comes back on load, giving 95.
		Assert.Equal(95, Player.energy);
		Assert.True(GameObject.Find("button6").GetComponent<ButtonInteract>().on && GameObject.Find("solved(Clone)"));
		Assert.Equal("gateOpened", GameObject.Find("gate3").GetComponentInChildren<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void APowerUpTakenBeforeASaveIsNotTakenAgainOnLoad()
	{
		Game.NewGame();
		Game.Do("click 68 4", "wait 21", "key Escape", "wait 0.5", "press Save", "wait 1", "press Slot1", "wait 1");
		Game.Do("key Escape", "wait 0.5", "press Load", "wait 1", "press Slot1", "wait 1.5");
		// The level must stay at 2 after the load and not rise again.
		Assert.Equal(2, GameManager.turretLevel);
	}
}
