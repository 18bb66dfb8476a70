/*
 * Builds the gameLevel scene in one pass. Manager objects come first, then the minimap camera,
 * whose controller goes to CanvasBuilder.Build so the full HUD and all factory prefabs are made.
 * Next come the battery prefab, the player and the follow camera, and last the floors, lights and
 * each section, mostly at growing x. The static battery field is the shared state: BatteryPrefab
 * must run before Player and Enemies, because the fly light, turret, teleports and enemy loot copy
 * it. Interaction, Pickup and Buildable supply the tags, layers and colliders the sections reuse.
 */
using System.Collections.Generic;
using UnityEngine;

// The scene gameLevel, built from the game's own components: a lit corridor along x (z from -6 to 6) with one station a job,
// a dark room north of the start, and the prefabs the scripts instantiate. Art, sound and materials are blank placeholders.
public static class LevelBuilder
{
	/// <summary>
	/// Layer 2 is Unity's built-in Ignore Raycast layer. 8 and 9 are the numbers that Host.Start
	/// declares as CastShadowsGround and CastShadowsWalls.
	/// </summary>
	const int ignoreRaycast = 2;
	const int ground = 8;
	const int walls = 9;

	/// <summary>
	/// This field is still null until BatteryPrefab is assigned in Build, so anything that copies
	/// it earlier gets null.
	/// </summary>
	static GameObject battery;

	public static void Build()
	{
		new GameObject("AliveObjectsController").AddComponent<AliveObjectsController>();
		new GameObject("SaveLoad").AddComponent<SaveLoad>();
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		Make.Obj("MUSIC", manager.transform, 0f, 0f, 0f).AddComponent<AudioSource>();
		new GameObject("LightsController").AddComponent<LightsController>();
		new GameObject("_GM").AddComponent<_GM>();

		GameObject miniMapObject = Make.Obj("MiniMapCamera", null, 0f, 20f, 0f);
		miniMapObject.tag = "MiniMap";
		miniMapObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		miniMapObject.AddComponent<Camera>();
		MiniMapCameraController miniMap = miniMapObject.AddComponent<MiniMapCameraController>();
		// The order matters: the minimap object and its controller must exist before this call,
		// and the player is assigned as its target only afterwards.
		CanvasBuilder.Build(miniMap);

		// This must precede Player(), because FlyLightPrefab, TurretPrefab and TeleportPrefab read
		// the battery field while the player is assembled.
		battery = BatteryPrefab();
		Transform player = Player();
		miniMap.target = player;
		// The camera starts 10 above the origin, matching the offset handed to CameraControl
		// below.
		GameObject cameraObject = Make.Obj("Main Camera", null, 0f, 10f, 0f);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		CameraControl cameraControl = cameraObject.AddComponent<CameraControl>();
		cameraControl.target = player;
		cameraControl.offset = new Vector3(0f, 10f, 0f);
		cameraControl.rotateSpeed = 60f;

		// Floor takes the minimum corner, so this floor spans x -6 to 122 and z -6 to 6, and its
		// box is centred at (58, -0.55, 0).
		Floor(-6f, -6f, 128f, 12f, 0f);
		// This floor covers x -8 to 8 and z 6 to 20, meeting the corridor's z = 6 edge.
		Floor(-8f, 6f, 16f, 14f, 0f);
		// x steps by 6 from -6 to 120, giving 22 positions, each with a light at z -3 and one at z
		// 3: 44 ceiling lights. Their names carry x, for example ceilLight-6a.
		for (int x = -6; x <= 120; x += 6)
		{
			CeilLight("ceilLight" + x + "a", x, -3f, 5.5f);
			CeilLight("ceilLight" + x + "b", x, 3f, 5.5f);
		}
		CeilLight("ceilLightDoor", 0f, 9f, 4f);
		CeilLight("ceilLightDark", 0f, 16f, 4f);
		// Make.Box returns a component here, so .gameObject reaches the wall object to put it on
		// the walls layer.
		Make.Box(Make.Obj("darkWall", null, 2f, 1.5f, 16f), 0.4f, 3f, 4f).gameObject.layer = walls;

		PointLight();
		SpotLight();
		GameObject gate1 = Gate("gate1", 18f);
		// button1 (cost 5) drives gate1 at x 18, while button2 (cost 150) drives gate2 two units
		// further along.
		Button("button1", 18f, -4f, 5, gate1.GetComponent<ActivateObject>());
		Button("button2", 20f, -4f, 150, Gate("gate2", 20f).GetComponent<ActivateObject>());
		Elevator();
		StableTeleports();
		CratePuzzle();
		LampPuzzle();
		PickUps();
		Laser();
		Enemies();
	}

	static Transform Player()
	{
		// The player stands at y 0.25 with an agent baseOffset of 0.25, the same height used for
		// enemies.
		GameObject go = Make.Obj("Player", null, 0f, 0.25f, 0f);
		go.tag = "Player";
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		body.radius = 0.3f;
		body.height = 1f;
		go.AddComponent<NavMeshAgent>().baseOffset = 0.25f;
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Player>();
		go.AddComponent<PlayerMove>();
		PlayerBuilder builder = go.AddComponent<PlayerBuilder>();
		builder.flyLightPrefab = FlyLightPrefab();
		builder.turretPrefab = TurretPrefab();
		// Both teleport prefabs come from the same builder and differ only in name and tag.
		builder.teleport1Prefab = TeleportPrefab("teleportRed", "TeleportLocalRed");
		builder.teleport2Prefab = TeleportPrefab("teleportBlue", "TeleportLocalBlue");
		go.AddComponent<PlayerShadowStatus>();
		// The player gets health 3, against 2 for each enemy built by Enemy.
		go.AddComponent<TakeDamage>().health = 3;
		GameObject shadowLight = Make.Obj("shadowLight", go.transform, 0f, 1f, 0f);
		shadowLight.AddComponent<Light>();
		shadowLight.AddComponent<PlayerShadowStatusLight>();
		return go.transform;
	}

	static void Floor(float x, float z, float width, float depth, float height)
	{
		NavMesh.AddFloor(new Rect(x, z, width, depth), height);
		// The 1-thick box is centred 0.55 below height, so its top face lies at height - 0.05. Its
		// x and z centre is the rectangle's middle: x + width / 2, z + depth / 2.
		GameObject floor = Make.Obj("floor", null, x + width / 2f, height - 0.55f, z + depth / 2f);
		floor.layer = ground;
		Make.Box(floor, width, 1f, depth);
	}

	static void CeilLight(string name, float x, float z, float radius)
	{
		// Ceiling lights hang at y 2.5 on Ignore Raycast, and the sphere and
		// CeilLightObject.radius are given the same radius.
		GameObject go = Make.Obj(name, null, x, 2.5f, z);
		go.layer = ignoreRaycast;
		go.AddComponent<Light>();
		Make.Sphere(go, radius, true);
		CeilLightObject light = go.AddComponent<CeilLightObject>();
		light.radius = radius;
		light.on = true;
	}

	static GameObject Interaction(string name, Transform parent, float x, float y, float z, float size)
	{
		GameObject go = Make.Obj(name, parent, x, y, z);
		go.tag = "Interaction";
		// This is a cube collider of the given size with the Interaction tag. Callers nest it or
		// resize it, as the elevator pad does.
		Make.Box(go, size, size, size);
		return go;
	}

	static void PointLight()
	{
		GameObject go = Make.Obj("pointLight1", null, 6f, 1.5f, 4f);
		go.layer = ignoreRaycast;
		go.AddComponent<Light>();
		// The sphere's radius 2 matches PointLightObject.radius, while maxRadius is set separately
		// to 5.
		Make.Sphere(go, 2f, true);
		Make.Obj("PS", go.transform, 0f, 0f, 0f).AddComponent<ParticleSystem>();
		PointLightObject light = go.AddComponent<PointLightObject>();
		light.radius = 2f;
		light.maxRadius = 5f;
		light.energy = 3;
		// The handle is a child 1 below the light, so it moves with the light.
		Interaction("sliderHandle", go.transform, 0f, -1f, 0f, 0.6f).AddComponent<SliderInteract>().interactionDistance = 2f;
	}

	static void SpotLight()
	{
		GameObject go = Make.Obj("spotLight1", null, 3f, 0f, 10f);
		GameObject pivot = Make.Obj("pivot", go.transform, 0f, 1f, 0f);
		GameObject lightObject = Make.Obj("light", pivot.transform, 0f, 0f, 0f);
		// The hierarchy is root, then pivot one unit up, then the light turned 90 degrees about y.
		// The rotation handle is a child of this light object, so any rotation of the light or the
		// pivot carries it along.
		lightObject.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
		lightObject.layer = ignoreRaycast;
		lightObject.AddComponent<Light>().spotAngle = 60f;
		Make.Sphere(lightObject, 5f, true);
		Make.Obj("PSArc", lightObject.transform, 0f, 0f, 0f).AddComponent<ParticleSystem>();
		lightObject.AddComponent<SpotLightObject>().radius = 5f;
		Interaction("rotationHandle", lightObject.transform, 0f, -0.5f, 0f, 0.5f).AddComponent<RotationInteract>().interactionDistance = 2f;
	}

	static GameObject Button(string name, float x, float z, int cost, ActivateObject device)
	{
		GameObject go = Interaction(name, null, x, 0.25f, z, 0.5f);
		// The button's own light starts disabled.
		Make.Obj("light", go.transform, 0f, 0.3f, 0f).AddComponent<Light>().enabled = false;
		ButtonInteract button = go.AddComponent<ButtonInteract>();
		button.buttonCost = cost;
		button.interactionDistance = 1.5f;
		// Any ActivateObject can be passed here: gates, the elevator, a stable teleport and the
		// laser all are. The GameObject is returned so that LampPuzzle can use a button as a
		// puzzle gift.
		button.activateObject = device;
		button.pushButtonClip = Make.Asset<AudioClip>("push");
		return go;
	}

	static GameObject Gate(string name, float x)
	{
		GameObject go = Make.Obj(name, null, x, 0f, 5.5f);
		Make.Obj("sprite", go.transform, 0f, 0.1f, 0f).AddComponent<SpriteRenderer>().sprite = Make.Asset<Sprite>("gateClosed");
		// The first clip argument is null here, unlike in MenuRoot; the gate gets only the two
		// 1-second clips GatesOpen and GatesClose.
		Make.Animate(go, null, Make.Clip("GatesOpen", 1f, null), Make.Clip("GatesClose", 1f, null));
		GatesActivateObject gate = go.AddComponent<GatesActivateObject>();
		gate.gateOpened = Make.Asset<Sprite>("gateOpened");
		gate.gateClosed = Make.Asset<Sprite>("gateClosed");
		return go;
	}

	static void Elevator()
	{
		// This raised walkable rectangle spans x 23.5 to 27 and z -6 to -2 at height 1.5, the same
		// 1.5 that topPosition uses below.
		NavMesh.AddFloor(new Rect(23.5f, -6f, 3.5f, 4f), 1.5f);
		GameObject upper = Make.Obj("upperFloor", null, 25.75f, 1.4f, -4f);
		upper.layer = ground;
		Make.Box(upper, 2.5f, 0.1f, 4f);
		CeilLight("ceilLightUpper", 26f, -4f, 4f);

		GameObject go = Make.Obj("elevator1", null, 24f, 0f, -4f);
		GameObject platform = Make.Obj("platform", go.transform, 0f, 0f, 0f);
		GameObject pad = Interaction("pad", platform.transform, 0f, 0.05f, 0f, 1f);
		// The pad's collider is flattened to 0.1 high, making it a 1 by 1 plate; playerPosition
		// sits 0.2 above it.
		pad.GetComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
		Make.Obj("playerPosition", pad.transform, 0f, 0.2f, 0f);
		Make.Obj("sprite", go.transform, 0f, 0.1f, 0f).AddComponent<SpriteRenderer>().sprite = Make.Asset<Sprite>("platformClosed");
		ElevatorController elevator = platform.AddComponent<ElevatorController>();
		elevator.bottomPosition = Vector3.zero;
		elevator.topPosition = new Vector3(0f, 1.5f, 0f);
		elevator.platformOpened = Make.Asset<Sprite>("platformOpened");
		elevator.platformClosed = Make.Asset<Sprite>("platformClosed");
		pad.AddComponent<ElevatorInteract>();
		// ElevatorController is passed as an ActivateObject, so button3 (cost 10) drives the
		// elevator the same way other buttons drive gates.
		Button("button3", 22f, -4f, 10, elevator);
	}

	static void StableTeleports()
	{
		TeleportStableController a = StableTeleport("stableTeleportA", 30f);
		TeleportStableController b = StableTeleport("stableTeleportB", 36f);
		// The two teleports point at each other, but only a is wired to button4.
		a.targetTeleport = b;
		b.targetTeleport = a;
		Button("button4", 32f, -4f, 10, a);
	}

	static TeleportStableController StableTeleport(string name, float x)
	{
		GameObject go = Make.Obj(name, null, x, 0f, 4f);
		go.layer = ignoreRaycast;
		// The trigger box is lifted by 0.25, so its 0.5 height runs from the teleport's origin up
		// to 0.5.
		Make.Box(go, 1f, 0.5f, 1f, true).center = new Vector3(0f, 0.25f, 0f);
		go.AddComponent<AudioSource>();
		Make.Obj("PS", go.transform, 0f, 0f, 0f).AddComponent<ParticleSystem>().playOnAwake = false;
		// spawn lies 1.5 toward -z, which for a teleport at z 4 is toward the corridor's middle.
		Make.Obj("spawn", go.transform, 0f, 0f, -1.5f);
		Make.Obj("sprite", go.transform, 0f, 0.1f, 0f).AddComponent<SpriteRenderer>().sprite = Make.Asset<Sprite>("teleportClosed");
		TeleportStableController teleport = go.AddComponent<TeleportStableController>();
		teleport.teleportOpened = Make.Asset<Sprite>("teleportOpened");
		teleport.teleportClosed = Make.Asset<Sprite>("teleportClosed");
		return teleport;
	}

	static PuzzleController Puzzle(string name, float x, int count, GameObject gift)
	{
		GameObject go = Make.Obj(name, null, x, 0f, 0f);
		PuzzleController puzzle = go.AddComponent<PuzzleController>();
		puzzle.countOfObjectsInPuzzle = count;
		// The gifts array always holds exactly the one object passed in. countOfObjectsInPuzzle is
		// 1 for the crate puzzle and 2 for the lamp puzzle.
		puzzle.gifts = new GameObject[] { gift };
		// The solved effect is a non-looping 2-second particle prefab with
		// ParticleSystemAutoDestroy.
		puzzle.solvedPrefab = Engine.Prefab("solved");
		ParticleSystem ps = puzzle.solvedPrefab.AddComponent<ParticleSystem>();
		ps.loop = false;
		ps.duration = 2f;
		puzzle.solvedPrefab.AddComponent<ParticleSystemAutoDestroy>();
		puzzle.puzzleSolvedClip = Make.Asset<AudioClip>("solved");
		// The caller has already built the gift, and here it is made inactive, so it exists in the
		// scene but starts hidden.
		gift.SetActive(false);
		return puzzle;
	}

	static void CratePuzzle()
	{
		PuzzleController puzzle = Puzzle("cratePuzzle", 48f, 1, Battery("giftBattery", 50f, -1f, 30));
		GameObject crate = Make.Obj("crate1", puzzle.transform, 0f, 0.5f, -3f);
		Make.Box(crate, 1f, 1f, 1f);
		// The clickArea cube is 1.02 across, slightly larger than the crate's 1-unit box, so it
		// encloses it.
		Interaction("clickArea", crate.transform, 0f, 0f, 0f, 1.02f).AddComponent<CrateInteract>();
		GameObject arrows = Make.Obj("arrows", crate.transform, 0f, 0f, 0f);
		// There is one arrow per direction on x and z. Each offset is a unit step, and the arrow
		// sits at 0.9 of that step, 0.7 up, starting inactive.
		Arrow(arrows, "crateArrowX1", 1f, 0f);
		Arrow(arrows, "crateArrowX2", -1f, 0f);
		Arrow(arrows, "crateArrowZ1", 0f, 1f);
		Arrow(arrows, "crateArrowZ2", 0f, -1f);
		CrateController controller = crate.AddComponent<CrateController>();
		controller.rightPosition = new Vector3(1f, 0.5f, -3f);
		controller.altPositions = new Vector3[0];
		// movingArea covers x 47 to 49 and z -4 to -2. altPositions is an empty array rather than
		// null.
		controller.movingArea = new Rect(47f, -4f, 2f, 2f);
	}

	static void Arrow(GameObject arrows, string name, float x, float z)
	{
		GameObject arrow = Interaction(name, arrows.transform, 0.9f * x, 0.7f, 0.9f * z, 0.4f);
		arrow.AddComponent<CrateArrowInteract>().offset = new Vector3(x, 0f, z);
		arrow.SetActive(false);
	}

	static void LampPuzzle()
	{
		// The gift is button6 (cost 5), linked to gate3 at x 58. Puzzle deactivates that button,
		// so it is inactive when the level starts.
		PuzzleController puzzle = Puzzle("lampPuzzle", 56f, 2, Button("button6", 58f, -1f, 5, Gate("gate3", 58f).GetComponent<ActivateObject>()));
		// The two lamps sit 2 apart under the puzzle, with flags 0 and 1 and target colours red
		// and blue.
		Lamp(puzzle, "lamp1", 0f, 0, Color.red);
		Lamp(puzzle, "lamp2", 2f, 1, Color.blue);
	}

	static void Lamp(PuzzleController puzzle, string name, float x, int flag, Color rightColor)
	{
		GameObject go = Interaction(name, puzzle.transform, x, 0.25f, -4f, 0.5f);
		go.AddComponent<MeshRenderer>().materials = new Material[] { Make.Asset<Material>("lampBase"), Make.Asset<Material>("lampRim"), Make.Asset<Material>("lampBlob") };
		Make.Obj("spot", go.transform, 0f, 1f, 0f).AddComponent<Light>().enabled = false;
		FloorColorLampController lamp = go.AddComponent<FloorColorLampController>();
		lamp.flag = flag;
		lamp.rightColor = rightColor;
		go.AddComponent<FloorColorLampInteract>().interactionDistance = 1.2f;
	}

	static GameObject Pickup<T>(string name, float x, float z) where T : Component
	{
		GameObject go = Make.Obj(name, null, x, 0.25f, z);
		// Pickups are spheres of radius 0.4 at y 0.25 on Ignore Raycast, with the T component
		// added last.
		go.layer = ignoreRaycast;
		Make.Sphere(go, 0.4f, true);
		go.AddComponent<T>();
		return go;
	}

	static GameObject Battery(string name, float x, float z, int energy)
	{
		GameObject go = Pickup<BatteryController>(name, x, z);
		// GetComponent finds the BatteryController that Pickup has just added.
		go.GetComponent<BatteryController>().energy = energy;
		return go;
	}

	static GameObject BatteryPrefab()
	{
		GameObject prefab = Engine.Prefab("battery");
		prefab.layer = ignoreRaycast;
		Make.Sphere(prefab, 0.4f, true);
		// Unlike the placed Battery pickups, the prefab gets a sound clip and no energy value
		// here.
		prefab.AddComponent<BatteryController>().clip = Make.Asset<AudioClip>("battery");
		return prefab;
	}

	static void PickUps()
	{
		// item2 is placed before item1, two units apart along x.
		Pickup<ItemController>("item2", 64f, 4f).GetComponent<ItemController>().puzzleNumber = 2;
		Pickup<ItemController>("item1", 66f, 4f).GetComponent<ItemController>().puzzleNumber = 1;
		Pickup<PowerUpController>("powerUpTurret", 68f, 4f).GetComponent<PowerUpController>().powerUpName = "turret";
		Pickup<PowerUpController>("powerUpFlyLight", 70f, 4f).GetComponent<PowerUpController>().powerUpName = "flyLight";
		Story("story1", 72f, false, "The light keeps you alive.", "Build what you need.");
		Story("storyLast", 76f, true, "You found the way out.");
	}

	static void Story(string name, float x, bool last, params string[] texts)
	{
		StoryController story = Pickup<StoryController>(name, x, 4f).GetComponent<StoryController>();
		story.texts = texts;
		// clips has the same length as texts, and clip i is named by the story name plus i, so
		// story1 loads story10 and story11.
		story.clips = new AudioClip[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			story.clips[i] = Make.Asset<AudioClip>(name + i);
		}
		story.lastStory = last;
	}

	static void Laser()
	{
		GameObject go = Make.Obj("laser1", null, 84f, 0f, 0f);
		GameObject beam = Make.Obj("beam", go.transform, 0f, 0.5f, 0f);
		beam.layer = ignoreRaycast;
		// The beam starts with its renderer hidden, and its trigger capsule is disabled a few
		// lines below.
		beam.AddComponent<MeshRenderer>().enabled = false;
		CapsuleCollider capsule = beam.AddComponent<CapsuleCollider>();
		capsule.radius = 0.2f;
		capsule.height = 12f;
		// direction 2 aligns the capsule with the z axis, so its length of 12 spans z -6 to 6, the
		// full corridor width.
		capsule.direction = 2;
		capsule.isTrigger = true;
		capsule.enabled = false;
		Make.Obj("sprite", go.transform, 0f, 0.1f, 0f).AddComponent<SpriteRenderer>().sprite = Make.Asset<Sprite>("laserClosed");
		LaserController laser = beam.AddComponent<LaserController>();
		laser.laserOpened = Make.Asset<Sprite>("laserOpened");
		laser.laserClosed = Make.Asset<Sprite>("laserClosed");
		GameObject zone = Make.Obj("laserZone", go.transform, 0f, 0.5f, 0f);
		zone.layer = ignoreRaycast;
		// laserZone is a 3 by 1 by 12 trigger box around the beam, also running along z.
		Make.Box(zone, 3f, 1f, 12f, true);
		zone.AddComponent<LaserLogic>();
		Button("button5", 82f, -5f, 10, laser);
		// Both laser enemies start at x 88 and patrol toward x 80, so their paths cross the beam
		// at x 84. Only avoidEnemy gets avoidLaser.
		Enemy("laserEnemy", 88f, 5f, 2f, 0.7f, 1.2f, false, null, new Vector3(80f, 0f, 5f));
		Enemy("avoidEnemy", 88f, 3f, 2f, 0.7f, 1.2f, false, null, new Vector3(80f, 0f, 3f)).GetComponent<EnemyControll>().avoidLaser = true;
	}

	static void Enemies()
	{
		EnemyMoving leader = Enemy("enemyMelee", 96f, 3f, 4f, 0.7f, 1.2f, false, null, new Vector3(100f, 0f, 3f));
		// The follower gets no patrol point and is added to the leader's group list.
		leader.group.Add(Enemy("enemyFollower", 96f, 4.5f, 4f, 0.7f, 1.2f, false, null, null));
		Rigidbody rocket = ProjectilePrefab("rocket", false);
		Enemy("enemyShooter", 104f, -3f, 5f, 3f, 4f, false, rocket, null).GetComponent<EnemyAttack>().projectileSpeed = 6f;
		// The bomber is flying and also has a projectile. Enemy still picks Enemy_Type.flying
		// because that check comes first, and it sets melee to false and attackSpeed to 2.
		EnemyMoving bomber = Enemy("enemyBomber", 110f, 3f, 5f, 0.5f, 3f, true, ProjectilePrefab("bomb", true), null);
		bomber.flyingHeight = 1f;
		bomber.GetComponent<EnemyAttack>().projectileSpeed = 4f;
		// This overrides the roamRadius of 1 that Enemy gives every enemy.
		bomber.roamRadius = 2f;
	}

	static EnemyMoving Enemy(string name, float x, float z, float view, float minAttack, float maxAttack, bool flying, Rigidbody projectile, Vector3? patrolPoint)
	{
		GameObject go = Make.Obj(name, null, x, 0.25f, z);
		go.layer = ignoreRaycast;
		go.AddComponent<NavMeshAgent>().baseOffset = 0.25f;
		go.GetComponent<NavMeshAgent>().speed = 2f;
		// The sphere's radius is the view value, the same value later stored as viewDistance.
		Make.Sphere(go, view, true);
		GameObject body = Make.Obj("body", go.transform, 0f, 0f, 0f);
		body.tag = "Enemy";
		CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
		capsule.radius = 0.3f;
		capsule.height = 1f;
		body.AddComponent<Animator>();
		if (flying)
		{
			Make.Animate(body, null, Make.Clip("EnemyFlyingDeath", 0.8f, null));
			capsule.center = new Vector3(0f, 0.5f, 0f);
		}
		// The projectile start point is 0.25 below the root for flying enemies, and 0.3 up and 0.5
		// along z for the others.
		Transform start = Make.Obj("projectiles start", go.transform, 0f, flying ? -0.25f : 0.3f, flying ? 0f : 0.5f).transform;
		EnemyControll control = go.AddComponent<EnemyControll>();
		control.viewDistance = view;
		control.minAttackDistance = minAttack;
		control.maxAttackDistance = maxAttack;
		control.alertDistance = 6f;
		// Precedence is flying first, then shooting if a projectile is given, else melee. So
		// enemyShooter becomes shooting and enemyMelee becomes melee.
		control.type = flying ? Enemy_Type.flying : projectile != null ? Enemy_Type.shooting : Enemy_Type.melee;
		EnemyMoving moving = go.AddComponent<EnemyMoving>();
		moving.flying = flying;
		moving.roamRadius = 1f;
		if (patrolPoint.HasValue)
		{
			moving.patrolPoints.Add(Make.Obj(name + "Patrol", null, patrolPoint.Value.x, 0f, patrolPoint.Value.z).transform);
		}
		EnemyAttack attack = go.AddComponent<EnemyAttack>();
		attack.melee = projectile == null;
		// Both values depend only on the projectile: with none the enemy is melee at speed 1, and
		// with any projectile it is ranged at speed 2.
		attack.attackSpeed = projectile == null ? 1f : 2f;
		attack.projectile = projectile;
		attack.projectileStart = start;
		go.AddComponent<TakeDamage>().health = 2;
		Loot loot = go.AddComponent<Loot>();
		loot.energyLoot = 15;
		// Loot copies the static battery field, which is why Enemies runs after BatteryPrefab.
		loot.batteryPrefab = battery;
		return moving;
	}

	static Rigidbody ProjectilePrefab(string name, bool bomb)
	{
		GameObject prefab = Engine.Prefab(name);
		Make.Sphere(prefab, bomb ? 0.2f : 0.15f, false);
		Rigidbody body = prefab.AddComponent<Rigidbody>();
		// Bombs get radius 0.2 and gravity, while rockets get radius 0.15 and no gravity; their
		// speeds are set afterwards in Enemies.
		body.useGravity = bomb;
		Projectile projectile = prefab.AddComponent<Projectile>();
		projectile.bomb = bomb;
		projectile.shootClip = Make.Asset<AudioClip>("shoot");
		if (bomb)
		{
			Make.Obj("Sphere", prefab.transform, 0f, 0f, 0f).AddComponent<MeshRenderer>();
			Make.Obj("light", prefab.transform, 0f, 0f, 0f).AddComponent<Light>();
			// Only bombs get a blast prefab, a non-looping 1-second particle system with
			// auto-destroy, built like a puzzle's solved effect.
			projectile.boomPrefab = Engine.Prefab("bombBlast");
			ParticleSystem ps = projectile.boomPrefab.AddComponent<ParticleSystem>();
			ps.loop = false;
			ps.duration = 1f;
			projectile.boomPrefab.AddComponent<ParticleSystemAutoDestroy>();
		}
		return body;
	}

	// A buildable prefab's root: its own collider (the one CanBuild expects), BuildObject, and a hologram model.
	static GameObject Buildable(string name, string tag, string kind, int cost)
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.tag = tag;
		BuildObject build = prefab.AddComponent<BuildObject>();
		build.buildingObject = kind;
		build.buildingEnergyCost = cost;
		return prefab;
	}

	static void Hologram(GameObject prefab)
	{
		GameObject model = Make.Obj("model", prefab.transform, 0f, 0f, 0f);
		model.AddComponent<MeshRenderer>().material = Make.Asset<Material>("normal");
		// The model starts with the normal material, and the component keeps references to both
		// the normal and the hologram material.
		BuildObjectHologramMaterial hologram = model.AddComponent<BuildObjectHologramMaterial>();
		hologram.normalMaterial = Make.Asset<Material>("normal");
		hologram.hologramMaterial = Make.Asset<Material>("hologram");
	}

	static GameObject FlyLightPrefab()
	{
		GameObject prefab = Buildable("flyLight", "FlyLight", "flyLight", 10);
		Make.Sphere(prefab, 0.25f, false);
		NavMeshAgent agent = prefab.AddComponent<NavMeshAgent>();
		agent.baseOffset = 0.5f;
		agent.speed = 5f;
		agent.enabled = false;
		FlyLightMove move = prefab.AddComponent<FlyLightMove>();
		move.batteryPrefab = battery;
		// The agent and FlyLightMove start disabled in the prefab, as does the light added below.
		move.enabled = false;
		prefab.AddComponent<FlyLight>();
		Hologram(prefab);
		Make.Obj("light", prefab.transform, 0f, 0f, 0f).AddComponent<Light>().enabled = false;
		return prefab;
	}

	static GameObject TurretPrefab()
	{
		// Turret cost comes from GameManager.GetTurretCost(3) instead of a literal like the fly
		// light's 10.
		GameObject prefab = Buildable("turret", "Interaction", "turret", GameManager.GetTurretCost(3));
		Make.Box(prefab, 0.6f, 1f, 0.6f);
		prefab.AddComponent<NavMeshObstacle>().enabled = false;
		GameObject gun = Make.Obj("gun", prefab.transform, 0f, 0f, 0f);
		gun.tag = "Turret";
		gun.layer = ignoreRaycast;
		Make.Sphere(gun, 5f, true);
		Make.Obj("projectiles start", gun.transform, 0f, 0.3f, 0.4f);
		Turret turret = gun.AddComponent<Turret>();
		turret.batteryPrefab = battery;
		turret.projectilePrefab = Engine.Prefab("turretBullet");
		turret.projectilePrefab.layer = ignoreRaycast;
		Make.Sphere(turret.projectilePrefab, 0.1f, true);
		turret.projectilePrefab.AddComponent<TurretProjectile>();
		turret.attackSpeed = 1f;
		// The obstacle and the Turret component both start disabled. The gun child carries the
		// Turret tag and a radius-5 sphere on Ignore Raycast.
		turret.enabled = false;
		// DisassembleTargetInteract goes on the root for turrets but on the clickArea child for
		// teleports.
		prefab.AddComponent<DisassembleTargetInteract>();
		Hologram(prefab);
		return prefab;
	}

	static GameObject TeleportPrefab(string name, string tag)
	{
		// Cost comes from GameManager.localTeleportEnergyCost for both colours.
		GameObject prefab = Buildable(name, tag, "teleport", GameManager.localTeleportEnergyCost);
		Make.Sphere(prefab, 0.4f, true);
		TeleportLocalController teleport = prefab.AddComponent<TeleportLocalController>();
		teleport.batteryPrefab = battery;
		teleport.enabled = false;
		Make.Obj("spawn", prefab.transform, 0f, -0.5f, 0f);
		GameObject clickArea = Interaction("clickArea", prefab.transform, 0f, 0.5f, 0f, 0.6f);
		clickArea.AddComponent<DisassembleTargetInteract>().interactionDistance = 1.5f;
		// The clickArea, the particle emission and TeleportLocalController all start off in the
		// prefab.
		clickArea.SetActive(false);
		Make.Obj("PS", prefab.transform, 0f, 0f, 0f).AddComponent<ParticleSystem>().enableEmission = false;
		Hologram(prefab);
		return prefab;
	}
}
