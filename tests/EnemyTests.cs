/*
 * Drives a fresh game through scripted clicks and waits to check how enemies behave: a melee
 * enemy's patrol, its sighting and group alert, a shooter's rocket and losing its target, how
 * bombs are spaced and when they burst, and a laser trap that hurts both the player and enemies.
 * Walk moves the player in short hops, Until advances the engine frame by frame against a
 * condition, and Hp and Bombs read live scene state between steps. The bomb-spacing test uses the
 * static Projectile.bombLocations list and clears it before and after, since that list outlives a
 * single game.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies, lasers.
public class EnemyTests
{
	static int Hp()
	{
		return Player.Get().GetComponent<TakeDamage>().health;
	}

	static EnemyControll Enemy(string name)
	{
		return Game.Find(name).GetComponent<EnemyControll>();
	}

	/// <summary>
	/// Moves along x in hops of 9 units, each already at the final z, then clicks the target; from
	/// x 0 to 90 it clicks 9, 18 … 81 and then 90, waiting 2.6 seconds after each. The start is
	/// read once and truncated, so the hops are counted from that start, not from where the player
	/// actually ends up.
	/// </summary>
	static void Walk(int x, int z)
	{
		int at = (int)Game.PlayerAt.x;
		while (Math.Abs(x - at) > 9)
		{
			at += Math.Sign(x - at) * 9;
			Game.Do("click " + at + " " + z, "wait 2.6");
		}
		Game.Do("click " + x + " " + z, "wait 2.6");
	}

	/// <summary>
	/// Steps one engine frame at a time until done holds or the frame times add up to seconds, then
	/// calls done once more and returns that, so a predicate with side effects runs one extra time.
	/// </summary>
	static bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += Engine.frameTime)
		{
			Engine.Step();
		}
		return done();
	}

	/// <summary>
	/// Scans every Projectile in the scene and keeps those flagged as bombs.
	/// </summary>
	static Projectile[] Bombs()
	{
		return ((Projectile[])UnityEngine.Object.FindObjectsOfType(typeof(Projectile))).Where(p => p.bomb).ToArray();
	}

	[Fact]
	public void MeleeEnemyPatrolsSeesAlertsItsGroupAndHitsThePlayerToDeath()
	{
		Game.NewGame();
		Walk(90, 0);
		EnemyControll melee = Enemy("enemyMelee");
		EnemyControll follower = Enemy("enemyFollower");
		// Samples the melee enemy's x every 0.1 seconds for 6 seconds; the patrol must reach below
		// 96.5 and above 99.5.
		float min = 999f, max = 0f;
		for (int i = 0; i < 60; i++)
		{
			Game.Do("wait 0.1");
			min = Mathf.Min(min, melee.transform.position.x);
			max = Mathf.Max(max, melee.transform.position.x);
		}
		Assert.True(min < 96.5f && max > 99.5f);
		Game.Do("click 92.5 3.5");
		Assert.True(Until(() => melee.seeTarget, 20f));
		// Where the melee enemy stood on first seeing the player; the follower, which has not seen
		// the player itself, must be heading to within 0.2 of that spot.
		Vector3 seen = melee.transform.position;
		Game.Do("wait 0.1");
		Assert.False(follower.seeTarget);
		Assert.True(Game.Flat(follower.GetComponent<EnemyMoving>().destPosition, seen.x, seen.z) < 0.2f);
		// The first damage must leave health at exactly 2, then the hits go on until death opens
		// the game over menu.
		Assert.True(Until(() => Hp() < 3, 10f));
		Assert.Equal(2, Hp());
		Assert.True(Until(() => !Player.alive, 10f));
		Assert.True(UIFactory.IsGameOverMenuShown());
	}

	[Fact]
	public void ShooterRocketHurtsOnContactAndTheShooterLosesARunaway()
	{
		Game.NewGame();
		Walk(90, 0);
		Walk(101, -5);
		bool rocket = false;
		// rocket is or-ed in every frame, so a rocket seen in any earlier frame still counts when
		// the health finally drops.
		Assert.True(Until(() => (rocket |= Game.Find("rocket(Clone)") != null) && Hp() < 3, 10f));
		Assert.Equal(2, Hp());
		Walk(80, -5);
		Game.Do("wait 4");
		EnemyControll shooter = Enemy("enemyShooter");
		Assert.False(shooter.seeTarget);
		// After retreating to x 80 and waiting, the shooter must have lost sight of the player and
		// be more than one unit beyond its view distance.
		Assert.True(Vector3.Distance(shooter.transform.position, Game.PlayerAt) > shooter.viewDistance + 1f);
	}

	[Fact]
	public void BomberBombsSpreadApartBurstAfterTheirTimeAndHurtWithinTheirRadius()
	{
		Game.NewGame();
		Walk(90, 0);
		Walk(116, -5);
		Walk(116, 3);
		Assert.True(Until(() => Bombs().Length > 1, 30f));
		Projectile[] two = Bombs();
		// Two live bombs must land at least one bomb radius apart.
		Assert.True(Vector3.Distance(two[0].location, two[1].location) >= two[0].radius);
		Projectile bomb = null;
		Assert.True(Until(() => (bomb = Bombs().FirstOrDefault(b => Game.Flat(b.transform.position, Game.PlayerAt.x, Game.PlayerAt.z) < 0.5f)) != null, 10f));
		// Time at which a bomb was found under the player; it must still exist 1.5 seconds later
		// and be gone within 2.5.
		float dropped = Time.time;
		Game.Do("wait 1.5");
		Assert.True(bomb);
		int hp = Hp();
		// A destroyed Unity object converts to false, so this steps until the bomb is removed; hp
		// keeps the health read before the last step, so the blast's damage shows as Hp() < hp.
		while (bomb)
		{
			hp = Hp();
			Engine.Step();
		}
		Assert.True(Time.time - dropped < 2.5f);
		Assert.True(Hp() < hp);
		Assert.NotNull(Game.Find("bombBlast(Clone)"));
	}

	[Fact]
	public void BombDestinationsKeepTheirRadiusApart()
	{
		// With radius 1, the first request on an empty list comes back unchanged, the second lands
		// 2 away, twice the radius, a third is at least 1 from both, and a point 4 from the first
		// is returned unchanged.
		Projectile.bombLocations.Clear();
		Vector3 target = new Vector3(5f, 0f, 5f);
		Vector3 a = Projectile.FindBombDestination(target, 1f);
		Vector3 b = Projectile.FindBombDestination(target, 1f);
		Vector3 c = Projectile.FindBombDestination(target, 1f);
		Vector3 free = new Vector3(5f, 0f, 9f);
		Assert.Equal(target, a);
		Assert.Equal(2f, Vector3.Distance(a, b), 3);
		Assert.True(Vector3.Distance(a, c) >= 1f && Vector3.Distance(b, c) >= 1f);
		Assert.Equal(free, Projectile.FindBombDestination(free, 1f));
		Projectile.bombLocations.Clear();
		Vector3 other = new Vector3(0f, 0f, 1.5f);
		Projectile.bombLocations.AddRange(new[] { Vector3.zero, other });
		// With two taken spots 1.5 apart and a target between them, the result must be 2 from
		// each, twice the radius from every taken spot.
		Vector3 between = Projectile.FindBombDestination(new Vector3(0.2f, 0f, 0.75f), 1f);
		Assert.Equal(2f, Vector3.Distance(between, Vector3.zero), 3);
		Assert.Equal(2f, Vector3.Distance(between, other), 3);
		Projectile.bombLocations.Clear();
	}

	[Fact]
	public void LaserOnHurtsThePlayerAndKillsAnEnemyOffItNeitherShowsNorHurts()
	{
		Game.NewGame();
		Walk(81, 0);
		Walk(82, -4);
		EnemyControll victim = Enemy("laserEnemy");
		Animator death = victim.GetComponentInChildren<Animator>();
		// button5 turns the laser on for 10 energy (100 to 90). Walking through the beam costs one
		// health, and the enemy standing in it dies, drops a battery worth 15 and is destroyed
		// within 4 seconds.
		Game.Do("press button5", "wait 1");
		Assert.Equal(90, Player.energy);
		Assert.True(Game.Find("beam").GetComponent<Renderer>().enabled);
		Assert.Equal("laserOpened", Game.Find("laser1").GetComponentInChildren<SpriteRenderer>().sprite.name);
		Walk(86, 0);
		Assert.Equal(2, Hp());
		Assert.True(Until(() => !victim.alive, 10f));
		Assert.True(death.GetBool("death"));
		Assert.Equal(15, Game.Find("battery(Clone)").GetComponent<BatteryController>().energy);
		Game.Do("wait 4");
		Assert.False(victim);
		Assert.True(Enemy("avoidEnemy").transform.position.x > 85f);
		Walk(82, -4);
		// Pressing again gives back the 10 energy and hides the beam, and crossing the same spot
		// leaves health unchanged.
		Game.Do("press button5", "wait 1");
		Assert.Equal(100, Player.energy);
		Assert.False(Game.Find("beam").GetComponent<Renderer>().enabled);
		int hp = Hp();
		Walk(86, 0);
		Assert.Equal(hp, Hp());
	}
}
