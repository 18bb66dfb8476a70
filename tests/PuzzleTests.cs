/*
 * Plays the level's puzzles with clicks and button presses and checks the results in the scene:
 * pushing a crate onto its spot, lighting two lamps in the right colours, power-ups and story
 * texts, scrolling the inventory, and the action menu's labels. Shown, Text and Interactable look
 * objects up by name. SolveLamps is shared with the save rules tests so both reach the lit lamps
 * the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Crate puzzle, colour lamps, pick-ups, inventory, menu texts.
public class PuzzleTests
{
	/// <summary>
	/// GameObject.Find only returns active objects, so this is false for hidden objects as well as
	/// missing ones.
	/// </summary>
	static bool Shown(string name)
	{
		return Game.Find(name) != null;
	}

	/// <summary>
	/// Throws if the object is absent, which fails the test at that point.
	/// </summary>
	static string Text(string name)
	{
		return Game.Find(name).GetComponent<Text>().text;
	}

	static bool Interactable(string name)
	{
		return Game.Find(name).GetComponent<Button>().interactable;
	}

	/// <summary>
	/// Walks to the lamps and sets the first to red and the second to secondColor; red with blue
	/// shows the gift and red with green does not.
	/// </summary>
	internal static void SolveLamps(string secondColor)
	{
		Game.Do("click 55 -3", "wait 17", "click 56 -4", "wait 1.5", "press Red", "wait 1", "click 58 -4", "wait 1.5", "press " + secondColor, "wait 1");
	}

	[Fact]
	public void CratePushedOntoItsSpotSolvesThePuzzle()
	{
		Game.NewGame();
		Game.Do("click 46 -3", "wait 14", "click 48 -3", "wait 2");
		// Clicking onto the crate stops the player at 47.4, with only the X arrows shown.
		Assert.True(Game.Flat(Game.PlayerAt, 47.4f, -3f) < 0.05f);
		Assert.True(Shown("crateArrowX1") && Shown("crateArrowX2"));
		Assert.False(Shown("crateArrowZ1") || Shown("giftBattery"));
		// One push moves the player one unit (47.4 to 48.4) and leaves the crate at 49, on its
		// spot, so its first arrow goes and the gift battery and solved marker appear.
		Game.Do("press crateArrowX1", "wait 1");
		Assert.True(Game.Flat(Game.Find("crate1").transform.position, 49f, -3f) < 0.01f);
		Assert.True(Game.Flat(Game.PlayerAt, 48.4f, -3f) < 0.01f);
		Assert.False(Shown("crateArrowX1"));
		Assert.True(Shown("crateArrowX2") && Shown("giftBattery") && Shown("solved(Clone)"));
		Game.Do("wait 2");
		Assert.False(Shown("solved(Clone)"));
		// The gift adds 30 energy.
		Game.Do("click 50 -1", "wait 1");
		Assert.Equal(130, Player.energy);
		Assert.False(Shown("giftBattery"));
	}

	[Fact]
	public void LampsLitRightShowTheGift()
	{
		Game.NewGame();
		SolveLamps("Green");
		Assert.True(Game.Find("lamp1").GetComponentInChildren<Light>().enabled);
		Assert.Equal(Color.green, Game.Find("lamp2").GetComponentInChildren<Light>().color);
		Assert.False(Shown("button6"));
		Game.Do("click 58 -4", "wait 1", "press Blue", "wait 1");
		Assert.True(Shown("button6") && Shown("solved(Clone)"));
		// White on the first lamp switches its light off.
		Game.Do("click 56 -4", "wait 1.5", "press White", "wait 1");
		Assert.False(Game.Find("lamp1").GetComponentInChildren<Light>().enabled);
	}

	[Fact]
	public void PickUpsHappenOnceAndTheLastStoryWins()
	{
		Game.NewGame();
		// The power-up at 71 4 raises both levels from 1 to 2 and records item 1.
		Game.Do("click 71 4", "wait 21");
		Assert.True(GameManager.ItemExists(1));
		Assert.Equal(2, GameManager.turretLevel);
		Assert.Equal(2, GameManager.flyLightLevel);
		// One text shows a second after reaching 73 4 and a different one replaces it 5 seconds
		// later.
		Game.Do("click 73 4", "wait 1");
		Assert.Equal("The light keeps you alive.", Text("StoryText"));
		Game.Do("wait 5");
		Assert.Equal("Build what you need.", Text("StoryText"));
		// The win menu appears between 4 and 6 seconds after reaching 77 4.
		Game.Do("click 77 4", "wait 4");
		Assert.False(UIFactory.IsGameWinMenuShown());
		Game.Do("wait 2");
		Assert.True(UIFactory.IsGameWinMenuShown());
		// Walking back over the spent power-up spot leaves the turret level at 2.
		Game.Do("click 63 4", "wait 5");
		Assert.True(Game.Flat(Game.PlayerAt, 63f, 4f) < 0.05f);
		Assert.Equal(2, GameManager.turretLevel);
	}

	[Fact]
	public void AStoryLeftWaitingDoesNotShowInTheNextGame()
	{
		Game.NewGame();
		// A story started at 77 4 before the new game must not replace the text from 73 4 in the
		// new one.
		Game.Do("click 77 4", "wait 28", "press NewGame", "wait 0.5", "click 73 4", "wait 22");
		Assert.Equal("The light keeps you alive.", Text("StoryText"));
	}

	[Fact]
	public void InventoryListsItemsAndScrollsBetweenItsEnds()
	{
		Game.NewGame();
		Game.Do("key Tab", "wait 0.5", "press inventory", "wait 1.5");
		Assert.True(Shown("noItemsText(Clone)"));
		Assert.False(Interactable("ButtonUp") || Interactable("ButtonDown"));
		Game.Do("key Escape", "wait 1");
		Game.Do("click 66 4", "wait 20", "key Tab", "wait 0.5", "press inventory", "wait 1.5");
		InventoryController inventory = Game.Find("window").GetComponent<InventoryController>();
		Assert.Equal(2, Game.Find("Items").transform.childCount);
		// Item rows sit 200 units apart on y.
		Assert.Equal(200f, Game.Find("Items").transform.GetChild(0).position.y - Game.Find("Items").transform.GetChild(1).position.y);
		Assert.False(Interactable("ButtonUp"));
		Game.Do("press ButtonUp", "wait 1");
		Assert.Equal(0f, inventory.itemsOffset);
		// Two downward presses end at -200 with the down button disabled, and a single upward
		// press returns to 0.
		Game.Do("press ButtonDown", "wait 1", "press ButtonDown", "wait 1");
		Assert.Equal(-200f, inventory.itemsOffset);
		Assert.True(Interactable("ButtonUp"));
		Assert.False(Interactable("ButtonDown"));
		Game.Do("press ButtonUp", "wait 1");
		Assert.Equal(0f, inventory.itemsOffset);
	}

	[Fact]
	public void ActionMenuShowsEnergyLevelsShotsAndSeconds()
	{
		Game.NewGame();
		// After the power-up the labels show both levels as 2, with 4 turret shots and 7 seconds
		// of fly light.
		Game.Do("click 71 4", "wait 21", "key Tab", "wait 0.5");
		Assert.Equal("100", Text("energy"));
		Assert.Equal("2 lvl", Text("turretLevel"));
		Assert.Equal("4", Text("turretShots"));
		Assert.Equal("2 lvl", Text("flyLightLevel"));
		Assert.Equal("7 sec", Text("flyLightDuration"));
	}
}
