/*
 * Checks that light keeps the player alive: walking out of every light or into a dark spot kills
 * within seconds, a point light's radius is bought and refunded with energy through its slider,
 * and a spot light costs energy to switch on and can be turned away from the player. Each case
 * starts from NewGame with 100 energy.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Light and shadow, point light radius, spot light.
public class LightTests
{
	[Fact]
	public void BehindTheWallThePlayerDiesIntoTheGameOverMenu()
	{
		Game.NewGame();
		// The player is still alive after the first walk and 1.2 seconds into the second, near the
		// dark ceiling light, yet dead one second later.
		Game.Do("click 0 14", "wait 5");
		Assert.True(Player.alive);
		Game.Do("click 3 16", "wait 1.2");
		Assert.True(Player.alive);
		Assert.True(Vector3.Distance(Game.PlayerAt, Game.Find("ceilLightDark").transform.position) < 4f);
		Game.Do("wait 1");
		Assert.False(Player.alive);
		Assert.True(Player.Get().GetComponent<Animator>().GetBool("death"));
		Assert.True(UIFactory.IsGameOverMenuShown());
		Vector3 dead = Game.PlayerAt;
		// A click after death must neither move the body nor close the game over menu.
		Game.Do("click 0 12", "wait 1");
		Assert.True(UIFactory.IsGameOverMenuShown());
		Assert.Equal(dead, Game.PlayerAt);
	}

	[Fact]
	public void OutOfEveryLightThePlayerDies()
	{
		Game.NewGame();
		Game.Do("click 0 14", "wait 5", "click -6 16", "wait 3");
		Assert.False(Player.alive);
	}

	[Fact]
	public void PointLightSliderTradesEnergyForRadius()
	{
		Game.NewGame();
		PointLightObject light = Game.Find("pointLight1").GetComponent<PointLightObject>();
		Game.Do("click 6 4", "wait 3");
		Assert.True(UIFactory.IsSliderShown());
		// The expected radius is five times the slider value (0.9 gives 4.5, 0.3 gives 1.5);
		// growing to 4.5 takes 2 energy from the player and shrinking to 1.5 returns 3.
		Game.Do("slide Slider 0.9", "wait 0.5");
		Assert.Equal(4.5f, light.GetComponent<Light>().range, 3);
		Assert.Equal(5, light.energy);
		Assert.Equal(98, Player.energy);
		Game.Do("slide Slider 0.3", "wait 0.5");
		Assert.Equal(1.5f, light.radius, 3);
		Assert.Equal(2, light.energy);
		Assert.Equal(101, Player.energy);
	}

	[Fact]
	public void PointLightGrowsOnlyAsFarAsEnergyPays()
	{
		Game.NewGame();
		PointLightObject light = Game.Find("pointLight1").GetComponent<PointLightObject>();
		Player.energy = 1;
		// With 1 energy, the step to 0.9 is expected to leave radius 2 and light energy 3 with the
		// point unspent, while the cheaper step to 0.7 (3.5) spends that last point.
		Game.Do("click 6 4", "wait 3", "slide Slider 0.9", "wait 0.5");
		Assert.Equal(2f, light.radius, 3);
		Assert.Equal(3, light.energy);
		Assert.Equal(1, Player.energy);
		Game.Do("slide Slider 0.7", "wait 0.5");
		Assert.Equal(3.5f, light.radius, 3);
		Assert.Equal(0, Player.energy);
	}

	[Fact]
	public void SpotLightTurnsOnTurnsAndTurnsOff()
	{
		Game.NewGame();
		SpotLightObject light = Game.Find("spotLight1").GetComponentInChildren<SpotLightObject>();
		Game.Do("click 3 10", "wait 4");
		Assert.True(light.IsOn());
		Assert.Equal(90, Player.energy);
		Assert.True(UIFactory.IsRotationShown());
		// Switching off from 4.5 10 gives back all 10 energy and hides the rotation control.
		Game.Do("click 4.5 10", "wait 3", "click 3 10", "wait 1");
		Assert.True(Player.alive);
		Assert.False(light.IsOn());
		Assert.Equal(100, Player.energy);
		Assert.False(UIFactory.IsRotationShown());
		// Once the beam faces along negative x, the player, still at 4.5 10, is alive at first and
		// dead one second later.
		Game.Do("click 3 10", "wait 1", "drag rotation 6 10", "wait 1");
		Assert.True(Vector3.Angle(light.transform.forward, Vector3.left) < 1f);
		Assert.True(Player.alive);
		Game.Do("wait 1");
		Assert.False(Player.alive);
	}

	[Fact]
	public void SpotLightStaysOffWithoutEnergy()
	{
		Game.NewGame();
		SpotLightObject light = Game.Find("spotLight1").GetComponentInChildren<SpotLightObject>();
		// 9 is one short of the 10 the switch costs, so the light stays off, nothing is spent and
		// the not-enough-energy text becomes visible.
		Player.energy = 9;
		Game.Do("click 3 10", "wait 3");
		Assert.False(light.IsOn());
		Assert.Equal(9, Player.energy);
		Assert.False(UIFactory.IsRotationShown());
		Assert.True(Game.Find("NotEnoughEnergyText").GetComponent<Text>().color.a > 0f);
		Game.Do("click 4.5 10", "wait 2");
		Assert.False(Player.alive);
	}
}
