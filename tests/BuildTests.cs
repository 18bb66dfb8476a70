/*
 * Plays the level through host-style command strings and checks what building does: the fly light,
 * the turret, a teleport pair, disassembling, and a new game started mid-flight. Each test starts
 * from Game.NewGame and alternates commands and waits with assertions on player energy, hologram
 * tints, the camera's target, flat distances and destroyed objects. Build is the shared first
 * move: it presses Tab, presses the action's button and looks up the spawned clone by name. Energy
 * figures are traced from 100 at the start of a new game.
 */
using UnityEngine;
using Xunit;

// Fly light, turret, teleport pair, disassemble.
public class BuildTests
{
	/// <summary>
	/// The two hologram tints the tests expect. The alpha of 0.3 is part of the exact Color
	/// comparison, so a tint with any other alpha fails the assertion.
	/// </summary>
	static readonly Color green = new Color(0f, 1f, 0f, 0.3f);
	static readonly Color red = new Color(1f, 0f, 0f, 0.3f);

	/// <summary>
	/// The waits give the menu and the spawn time to settle. The "(Clone)" suffix picks the
	/// instantiated copy, so a later check of the returned object against null shows whether that
	/// copy was destroyed.
	/// </summary>
	static GameObject Build(string action, string name)
	{
		Game.Do("key Tab", "wait 0.5", "press " + action, "wait 1");
		return Game.Find(name + "(Clone)");
	}

	static Color Hologram(GameObject go)
	{
		return go.GetComponentInChildren<BuildObjectHologramMaterial>().GetComponent<Renderer>().material.color;
	}

	static Transform CameraTarget()
	{
		return Camera.main.GetComponent<CameraControl>().target;
	}

	[Fact]
	public void FlyLightIsBuiltSteeredPressesAButtonAndGoes()
	{
		Game.NewGame();
		GameObject fly = Build("flyLight", "flyLight");
		Assert.True(UIFactory.IsBuildObjectAcceptorShown());
		Assert.Equal(green, Hologram(fly));
		Game.Do("drag flyLight 0.4 0", "wait 0.1");
		Assert.Equal(red, Hologram(fly));
		Game.Do("drag flyLight 3 -2", "wait 0.1");
		Assert.Equal(green, Hologram(fly));
		Game.Do("press Accept", "wait 2");
		Assert.Equal(90, Player.energy);
		Assert.True(FlyLightMove.usingFlyLight);
		Assert.False(UIFactory.IsBuildObjectAcceptorShown());
		Assert.Equal(fly.transform, CameraTarget());
		Vector3 player = Game.PlayerAt;
		Game.Do("click 8 -2", "wait 1.5");
		Assert.True(Game.Flat(fly.transform.position, 8f, -2f) < 0.05f);
		Assert.True(Game.Flat(Camera.main.transform.position, 8f, -2f) < 0.5f);
		Assert.True(Game.Flat(Game.Find("MiniMapCamera").transform.position, 8f, -2f) < 0.5f);
		Assert.Equal(player, Game.PlayerAt);
		Game.Do("click 18 -4", "wait 2");
		Assert.True(Game.Find("button1").GetComponent<ButtonInteract>().on);
		Assert.Equal("gateOpened", Game.Find("gate1").GetComponentInChildren<SpriteRenderer>().sprite.name);
		Assert.Equal(0, FlyLight.energy);
		Assert.Equal(90, Player.energy);
		Game.Do("wait 4");
		Assert.True(fly == null);
		Assert.False(FlyLightMove.usingFlyLight);
		Assert.Equal(Player.Get(), CameraTarget());
		Assert.True(Game.Flat(Game.Find("MiniMapCamera").transform.position, player.x, player.z) < 0.5f);
		Assert.Null(Game.Find("battery(Clone)"));
	}

	[Fact]
	public void CancelBuildsNothingAndAnUnusedFlyLightLeavesItsEnergy()
	{
		Game.NewGame();
		GameObject fly = Build("flyLight", "flyLight");
		Game.Do("press Cancel", "wait 0.5");
		Assert.True(fly == null);
		Assert.False(PlayerBuilder.on);
		Assert.Equal(100, Player.energy);
		Game.Do("click 2 -2", "wait 1.5");
		Assert.True(Game.Flat(Game.PlayerAt, 2f, -2f) < 0.05f);
		fly = Build("flyLight", "flyLight");
		Game.Do("press Accept", "wait " + (GameManager.GetFlyLightDuration() - 1));
		Assert.True(fly != null);
		Game.Do("wait 2");
		Assert.True(fly == null);
		Assert.Equal(5, Game.Find("battery(Clone)").GetComponent<BatteryController>().energy);
		Assert.Equal(Player.Get(), CameraTarget());
	}

	[Fact]
	public void TurretShootsTheNearestEnemyInReachUntilItsShotsAreSpent()
	{
		Game.NewGame();
		Game.Do("click 82 -2", "wait 25");
		GameObject turret = Build("turret", "turret");
		Game.Do("drag turret 84 1.5", "wait 0.1", "press Accept", "wait 1.2");
		Assert.Equal(91, Player.energy);
		Turret gun = turret.GetComponentInChildren<Turret>();
		Assert.Equal(GameManager.GetTurretShots() - 1, gun.shots);
		TakeDamage a = Game.Find("avoidEnemy").GetComponent<TakeDamage>();
		TakeDamage b = Game.Find("laserEnemy").GetComponent<TakeDamage>();
		Vector3 to = a.transform.position - gun.transform.position;
		Vector3 toB = b.transform.position - gun.transform.position;
		to = to.magnitude < toB.magnitude ? to : toB;
		to.y = 0f;
		Assert.True(Vector3.Angle(gun.transform.forward, to) < 5f);
		Game.Do("wait 4");
		Assert.True(turret == null);
		Assert.Equal(GameManager.GetTurretShots(), 4 - (a ? a.health : 0) - (b ? b.health : 0));
	}

	[Fact]
	public void TeleportPairWarpsAndASecondOfAColourReplacesTheFirst()
	{
		Game.NewGame();
		GameObject red = Build("teleport1", "teleportRed");
		Game.Do("press Accept", "wait 1", "click 8 -2", "wait 3");
		GameObject blue = Build("teleport2", "teleportBlue");
		Assert.False(red.GetComponentInChildren<ParticleSystem>().enableEmission);
		Game.Do("press Accept", "wait 1");
		Assert.Equal(80, Player.energy);
		Assert.True(red.GetComponentInChildren<ParticleSystem>().enableEmission);
		Assert.True(blue.GetComponentInChildren<ParticleSystem>().enableEmission);
		Game.Do("click 0.5 1", "wait 4");
		Vector3 spawn = blue.transform.Find("spawn").position;
		Assert.True(Game.Flat(Game.PlayerAt, spawn.x, spawn.z) < 0.05f);
		Game.Do("click 11 -2", "wait 2");
		Assert.True(Game.Flat(Game.PlayerAt, 11f, -2f) < 0.05f);
		Game.Do("click 7 -2.5", "wait 2");
		spawn = red.transform.Find("spawn").position;
		Assert.True(Game.Flat(Game.PlayerAt, spawn.x, spawn.z) < 0.05f);
		Game.Do("click 3 -3", "wait 3", "key Tab", "wait 0.5", "press teleport1", "wait 1", "press Accept", "wait 1");
		Assert.True(red == null);
		Assert.Equal(10, Game.Find("battery(Clone)").GetComponent<BatteryController>().energy);
		TeleportLocalController red2 = Game.Find("teleportRed(Clone)").GetComponent<TeleportLocalController>();
		Assert.Equal(red2, blue.GetComponent<TeleportLocalController>().targetTeleport);
		Assert.Equal(70, Player.energy);
		Vector3 player = Game.PlayerAt;
		int batteries = Object.FindObjectsOfType(typeof(BatteryController)).Length;
		Game.Do("press teleportRed", "wait 1");
		Assert.Equal(player, Game.PlayerAt);
		Game.Do("press disassembleButton", "wait 0.5");
		Assert.True(red2 == null);
		Assert.False(blue.GetComponentInChildren<ParticleSystem>().enableEmission);
		Assert.Equal(batteries + 1, Object.FindObjectsOfType(typeof(BatteryController)).Length);
	}

	[Fact]
	public void DisassembledTurretLeavesABatteryToPickUp()
	{
		Game.NewGame();
		GameObject turret = Build("turret", "turret");
		Game.Do("press Accept", "wait 1", "click 3 -3", "wait 2", "press turret", "wait 2");
		Assert.True(Game.Flat(Game.PlayerAt, 0f, 1f) < 1f);
		Game.Do("press disassembleButton", "wait 0.5");
		Assert.True(turret == null);
		BatteryController battery = Game.Find("battery(Clone)").GetComponent<BatteryController>();
		Assert.Equal(GameManager.GetTurretCost(GameManager.GetTurretShots()), battery.energy);
		Assert.Equal(91, Player.energy);
		Game.Do("click 0 1", "wait 1");
		Assert.True(battery == null);
		Assert.Equal(100, Player.energy);
	}
}

public class FlyLightRulesTests
{
	/// <summary>
	/// The fly light is still in use when the escape menu starts a new game. Afterwards a click
	/// must walk the player to 3, 1, so the flight state must not carry over.
	/// </summary>
	[Fact]
	public void NewGameDuringAFlightLeavesThePlayerFreeToWalk()
	{
		Game.NewGame();
		Game.Do("key Tab", "wait 0.5", "press flyLight", "wait 1", "press Accept", "wait 2");
		Assert.True(FlyLightMove.usingFlyLight);
		Game.Do("key Escape", "wait 0.5", "press NewGame", "wait 0.5", "click 3 1", "wait 1.5");
		Assert.True(Game.Flat(Game.PlayerAt, 3f, 1f) < 0.05f);
	}
}
