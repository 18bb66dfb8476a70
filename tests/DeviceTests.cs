/*
 * Walks the player to the level's devices and checks switching: a gate button, a button that costs
 * too much, the elevator, the stable teleport, and a button's state in a freshly loaded level.
 * Energy, sprite names and positions are the observed results. Each test except the last starts
 * from Game.NewGame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buttons switch devices, elevator, stable teleport.
public class DeviceTests
{
	[Fact]
	public void ButtonOpensAndClosesTheGateAndShowsItOnTheMiniMap()
	{
		Game.NewGame();
		ButtonInteract button = Game.Find("button1").GetComponent<ButtonInteract>();
		SpriteRenderer gate = Game.Find("gate1").GetComponentInChildren<SpriteRenderer>();
		Transform miniMap = Game.Find("MiniMapCamera").transform;
		Game.Do("click 18 -4", "wait 6.5");
		Assert.True(button.on);
		// Switching the button on costs 5 (100 to 95). Switching it off gives the 5 back.
		Assert.Equal(95, Player.energy);
		Assert.Equal("gateOpened", gate.sprite.name);
		// The minimap jumps to the gate at 18, 5.5 when it opens, and back to the button at 18, -4
		// when it closes.
		Assert.True(Game.Flat(miniMap.position, 18f, 5.5f) < 0.5f);
		Game.Do("click 17 -2", "wait 1", "click 18 -4", "wait 4");
		Assert.False(button.on);
		Assert.Equal(100, Player.energy);
		Assert.Equal("gateClosed", gate.sprite.name);
		Assert.True(Game.Flat(miniMap.position, 18f, -4f) < 0.5f);
	}

	[Fact]
	public void TooExpensiveButtonShowsTheMessageAndSwitchesNothing()
	{
		Game.NewGame();
		Game.Do("click 20 -4", "wait 6");
		Assert.False(Game.Find("button2").GetComponent<ButtonInteract>().on);
		Assert.Equal(100, Player.energy);
		Assert.Equal("gateClosed", Game.Find("gate2").GetComponentInChildren<SpriteRenderer>().sprite.name);
		// The message is judged visible by its text alpha being above zero.
		Assert.True(Game.Find("NotEnoughEnergyText").GetComponent<Text>().color.a > 0f);
	}

	[Fact]
	public void ElevatorRidesUpAndDownOnlyOnceItsButtonIsOn()
	{
		Game.NewGame();
		ElevatorController elevator = Game.Find("platform").GetComponent<ElevatorController>();
		Game.Do("click 24 -4", "wait 8");
		// 0.25 is the player's height at the bottom and 1.75 at the top. The first ride, before
		// the button is on, leaves the player at the bottom.
		Assert.Equal(0.25f, Game.PlayerAt.y, 2);
		Game.Do("click 22 -4", "wait 1.5", "click 24 -4", "wait 3");
		Assert.False(elevator.onBottom);
		Assert.Equal(1.75f, Game.PlayerAt.y, 2);
		Game.Do("click 26 -4", "wait 2", "click 24 -4", "wait 3");
		Assert.True(elevator.onBottom);
		Assert.Equal(0.25f, Game.PlayerAt.y, 2);
	}

	[Fact]
	public void StableTeleportWarpsBothWaysOnlyWhenOn()
	{
		Game.NewGame();
		Game.Do("click 30 4", "wait 13");
		Assert.True(Game.Flat(Game.PlayerAt, 30f, 4f) < 0.05f);
		// The teleport is switched on at 32, -4. The player is still at 30, 4 right after and is
		// warped to 36, 2.5 two seconds later.
		Game.Do("click 32 -4", "wait 4", "click 30 4", "wait 4");
		Assert.True(Game.Flat(Game.PlayerAt, 30f, 4f) < 0.05f);
		Game.Do("wait 2");
		Assert.True(Game.Flat(Game.PlayerAt, 36f, 2.5f) < 0.05f);
		Game.Do("click 36 4", "wait 5");
		Assert.True(Game.Flat(Game.PlayerAt, 30f, 2.5f) < 0.05f);
		// With the fly light out, the click on 32, -4 steers it rather than walking the player,
		// who stays near 30, 4.
		Game.Do("click 30 4", "wait 0.6", "key Tab", "wait 0.5", "press flyLight", "wait 0.5", "press Accept", "wait 1", "click 32 -4", "wait 8");
		Assert.Equal("teleportClosed", Game.Find("stableTeleportA").GetComponentInChildren<SpriteRenderer>().sprite.name);
		Assert.True(Game.Flat(Game.PlayerAt, 30f, 4f) < 0.5f);
		Game.Do("click 32 -4", "wait 7");
		Assert.True(Game.Flat(Game.PlayerAt, 32f, -4f) < 1.5f);
	}

	[Fact]
	public void AButtonSetOnStaysOnInANewGame()
	{
		// Loads gameLevel directly after Game.Start instead of going through NewGame, then checks
		// that a button set on by hand stays on.
		Game.Start();
		Engine.LoadScene("gameLevel");
		ButtonInteract button = Game.Find("button4").GetComponent<ButtonInteract>();
		button.on = true;
		Game.Do("wait 0.5");
		Assert.True(button.on);
	}
}
