/*
 * Checks the start screen's menus, the fresh state after a new game, and click-to-walk together
 * with opening and closing the action menu.
 */
using UnityEngine;
using Xunit;

// Start screen, new game, walk and the action menu.
public class StartTests
{
	[Fact]
	public void StartScreenShowsLoadSlotsAndQuits()
	{
		Game.Start();
		Game.Do("wait 0.5");
		Assert.True(UIFactory.IsStartScreenMenuShown());
		// On the start screen, Tab and Escape open neither the action menu nor the escape menu.
		Game.Do("key Tab", "wait 0.5");
		Assert.False(UIFactory.IsMenuShown());
		Game.Do("key Escape", "wait 0.5");
		Assert.False(UIFactory.IsEscMenuShown());
		Game.Do("press Load", "wait 1");
		Assert.True(UIFactory.IsLoadSlotsShown());
		Assert.False(UIFactory.IsStartScreenMenuShown());
		Game.Do("press Cancel", "wait 1");
		Assert.False(UIFactory.IsLoadSlotsShown());
		Assert.True(UIFactory.IsStartScreenMenuShown());
		Game.Do("press Exit");
		Assert.False(Engine.running);
	}

	[Fact]
	public void NewGameLoadsTheLevelFresh()
	{
		Game.NewGame();
		Assert.Equal("gameLevel", Application.loadedLevelName);
		Assert.Equal(100, Player.energy);
		Assert.Equal(1, GameManager.turretLevel);
		Assert.Equal(1, GameManager.flyLightLevel);
		// No puzzle item exists yet, for every index from 1 to numberOfPuzzles.
		for (int i = 1; i <= GameManager.numberOfPuzzles; i++)
		{
			Assert.False(GameManager.ItemExists(i));
		}
	}

	[Fact]
	public void ClickWalksAndTheActionMenuOpensAndCloses()
	{
		Game.NewGame();
		Game.Do("click 3 1", "wait 1.5");
		Assert.True(Game.Flat(Game.PlayerAt, 3f, 1f) < 0.05f);
		// Clicking the spot the player already stands on opens the action menu; a click elsewhere
		// then only closes it and does not move the player.
		Game.Do("click 3 1", "wait 0.5");
		Assert.True(UIFactory.IsMenuShown());
		Game.Do("click 5 0", "wait 1");
		Assert.False(UIFactory.IsMenuShown());
		Assert.True(Game.Flat(Game.PlayerAt, 3f, 1f) < 0.05f);
		Game.Do("key Tab", "wait 0.5");
		Assert.True(UIFactory.IsMenuShown());
		Game.Do("key Tab", "wait 1");
		Assert.False(UIFactory.IsMenuShown());
	}
}
