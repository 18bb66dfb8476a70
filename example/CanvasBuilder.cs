/*
 * Builds one 800 by 600 canvas, puts a UIFactory on it and fills the factory's prefab fields from
 * the helpers below. MenuRoot, Menu and Slots layer on one another, and the other helpers each
 * assemble and return their own prefab root. HUD widgets are created directly as children of the
 * canvas. The miniMap argument decides how far the build goes: when it is null, Build returns
 * before any prefab after the start menu is made. Otherwise it is used only as the target of
 * MiniMapButton.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The canvas: UIFactory with its 13 prefabs, the HUD, and an EventSystem; mainScreen (no minimap) gets only the start menu, the load slots
// and the EventSystem. UI positions are screen pixels (800 x 600).
public static class CanvasBuilder
{
	/// <summary>
	/// When miniMap is null, every factory field except loadSlotsPrefab and startScreenMenuPrefab
	/// is left unset.
	/// </summary>
	public static UIFactory Build(MiniMapCameraController miniMap)
	{
		// All the pixel positions used below are meant for this 800 by 600 root, so 400 is half
		// its width and 300 is half its height.
		GameObject canvas = Make.UI("Canvas", null, 0f, 0f, 800f, 600f);
		UIFactory factory = canvas.AddComponent<UIFactory>();
		factory.loadSlotsPrefab = Slots("loadSlots", "ChooseLoadAction");
		factory.startScreenMenuPrefab = Menu("startScreenMenu", false, "ShankBuilder", "NewGame", "Load", "Exit");
		// This is created before the early return, so both scenes get one; uGUI buttons and
		// sliders need an EventSystem to receive pointer input.
		new GameObject("EventSystem").AddComponent<EventSystem>();
		if (miniMap == null)
		{
			return factory;
		}
		factory.menuPrefab = ActionMenu();
		factory.sliderPrefab = SliderPrefab();
		factory.rotationPrefab = RotationPrefab();
		factory.buildObjectAcceptorPrefab = AcceptorPrefab();
		factory.disassembleButtonPrefab = DisassemblePrefab();
		factory.inventoryPrefab = InventoryPrefab();
		factory.colorButtonsPrefab = ColorButtonsPrefab();
		// With a null title no Title text is drawn. With five items, Menu places the rows at y
		// 420, 365, 310, 255 and 200.
		factory.escMenuPrefab = Menu("escMenu", true, null, "Continue", "NewGame", "Save", "Load", "Exit");
		factory.saveSlotsPrefab = Slots("saveSlots", "ChooseSaveAction");
		factory.gameOverMenuPrefab = Menu("gameOverMenu", true, "Game over", "NewGame", "Load", "Exit");
		factory.gameWinMenuPrefab = Menu("gameWinMenu", false, "You win", "NewGame", "Load", "Exit");

		// The bar runs from the Slider's default minimum of 0 up to 100.
		Slider energy = Make.UI("EnergySlider", canvas.transform, 110f, 20f, 200f, 16f).AddComponent<Slider>();
		energy.maxValue = 100f;
		Text notEnough = Make.Text("NotEnoughEnergyText", canvas.transform, 400f, 590f, 300f, 16f, "Not enough energy");
		// Alpha 0 hides the red warning at the start without removing the text from the canvas.
		notEnough.color = new Color(1f, 0f, 0f, 0f);
		notEnough.gameObject.AddComponent<UINotEnoughEnergyText>();
		Text story = Make.Text("StoryText", canvas.transform, 400f, 120f, 600f, 40f, "");
		story.enabled = false;
		story.gameObject.AddComponent<AudioSource>();
		story.gameObject.AddComponent<UIStoryText>();
		// The mask is a parent Image with a child Image of the same 300 by 10 size at zero offset,
		// and PlayerShadowStatusMask goes on the parent.
		GameObject mask = Make.UI("ShadowStatusMask", canvas.transform, 400f, 570f, 300f, 10f);
		mask.AddComponent<Image>();
		Make.UI("Image", mask.transform, 0f, 0f, 300f, 10f).AddComponent<Image>();
		mask.AddComponent<PlayerShadowStatusMask>();
		Make.Button("MiniMapButton", canvas.transform, 770f, 425f, 40f, 30f, miniMap, "Open");
		return factory;
	}

	// A menu's root: MenuController, its appear clip ending in EnableClose, and "ActionsDisappear" ending in DestroyAfterHide.
	static GameObject MenuRoot(string name, bool background)
	{
		GameObject root = Engine.Prefab(name, true);
		root.AddComponent<MenuController>();
		Make.Animate(root, Make.Clip("MenuAppear", 0.3f, "EnableClose"), Make.Clip("ActionsDisappear", 0.6f, "DestroyAfterHide"));
		if (background)
		{
			// After creation the background button is resized to the full 800 by 600, so pressing
			// it anywhere calls HideUI.
			Make.Button<UIHidder>("Background", root.transform, 400f, 300f, "HideUI", "").GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 600f);
		}
		return root;
	}

	static GameObject ActionMenu()
	{
		GameObject root = MenuRoot("menu", true);
		Value("energy", root.transform, 400f, 470f, "energy");
		string[] actions = { "flyLight", "turret", "teleport1", "teleport2", "inventory", "menu" };
		for (int i = 0; i < actions.Length; i++)
		{
			// The row index wraps with i % 4. So inventory (i = 4) lands at (500, 400) beside
			// flyLight at (300, 400), and menu (i = 5) lands at (500, 340) beside turret.
			ActionController action = Make.Button<ActionController>(actions[i], root.transform, i < 4 ? 300f : 500f, 400f - 60f * (i % 4), "ChooseAction", actions[i]);
			action.actionName = actions[i];
		}
		// Transform.Find looks up the direct children that the loop above created, so these labels
		// must come after it. The offsets are relative to the found button: each pair sits 12
		// below it, 50 apart.
		Value("flyLightLevel", root.transform.Find("flyLight"), 0f, -12f, "flyLight");
		Value("flyLightDuration", root.transform.Find("flyLight"), 50f, -12f, "flyLightDuration");
		Value("turretLevel", root.transform.Find("turret"), 0f, -12f, "turret");
		Value("turretShots", root.transform.Find("turret"), 50f, -12f, "turretProjectile");
		return root;
	}

	static void Value(string name, Transform parent, float x, float y, string valueOf)
	{
		Make.Text(name, parent, x, y, 40f, 10f, "").gameObject.AddComponent<UITextValue>().valueOf = valueOf;
	}

	static GameObject Menu(string name, bool background, string title, params string[] items)
	{
		GameObject root = MenuRoot(name, background);
		if (title != null)
		{
			Make.Text("Title", root.transform, 400f, 480f, 300f, 30f, title);
		}
		for (int i = 0; i < items.Length; i++)
		{
			// Each button passes its own label as the action argument. Rows start at y 420 and
			// step down by 55, so the start menu's NewGame, Load and Exit sit at 420, 365 and 310.
			Make.Button<ActionController>(items[i], root.transform, 400f, 420f - 55f * i, "ChooseEscMenuAction", items[i]);
		}
		return root;
	}

	static GameObject Slots(string name, string action)
	{
		GameObject root = MenuRoot(name, true);
		for (int i = 1; i <= 3; i++)
		{
			// Slots are numbered 1 to 3 and stored as saveNum. The formula y = 460 - 70 i gives
			// 390, 320 and 250, which leaves Cancel alone at 150.
			ActionController slot = Make.Button<ActionController>("Slot" + i, root.transform, 400f, 460f - 70f * i, action, "Empty slot");
			slot.gameObject.AddComponent<SaveLoadButtonController>().saveNum = i;
		}
		Make.Button<UICancelButton>("Cancel", root.transform, 400f, 150f, "HideUI", "Cancel");
		return root;
	}

	static GameObject SliderPrefab()
	{
		GameObject root = Engine.Prefab("slider", true);
		SliderController controller = root.AddComponent<SliderController>();
		Make.Animate(root, Make.Clip("SliderAppear", 0.3f, null), Make.Clip("SliderDisappear", 0.3f, "DestroyAfterHide"));
		GameObject slider = Make.UI("Slider", root.transform, 400f, 80f, 300f, 24f);
		slider.AddComponent<Image>();
		// Value changes reach SetLightObjectRadius on the root's SliderController by method name.
		slider.AddComponent<Slider>().onValueChanged.AddPersistentListener(controller, "SetLightObjectRadius");
		return root;
	}

	static GameObject RotationPrefab()
	{
		GameObject root = Engine.Prefab("rotation", true);
		((RectTransform)root.transform).sizeDelta = new Vector2(40f, 40f);
		root.AddComponent<Image>();
		root.AddComponent<RotationController>();
		return root;
	}

	static GameObject AcceptorPrefab()
	{
		GameObject root = Engine.Prefab("buildObjectAcceptor", true);
		((RectTransform)root.transform).sizeDelta = Vector2.zero;
		BuildObjectAcceptorController controller = root.AddComponent<BuildObjectAcceptorController>();
		// The zero-size root serves as an anchor. The 60-wide buttons are centred 40 to its left
		// and right and 45 below it, which leaves a 20-pixel gap between them.
		Make.Button("Accept", root.transform, -40f, -45f, 60f, 30f, controller, "Accept");
		Make.Button("Cancel", root.transform, 40f, -45f, 60f, 30f, controller, "Cancel");
		return root;
	}

	static GameObject DisassemblePrefab()
	{
		GameObject root = Engine.Prefab("disassembleButton", true);
		((RectTransform)root.transform).sizeDelta = new Vector2(90f, 30f);
		root.AddComponent<Image>();
		DisassembleButtonController controller = root.AddComponent<DisassembleButtonController>();
		root.AddComponent<Button>().onClick.AddPersistentListener(controller, "Disassemble");
		return root;
	}

	static GameObject InventoryPrefab()
	{
		GameObject root = Engine.Prefab("inventory", true);
		Make.Button<UIHidder>("Background", root.transform, 400f, 300f, "HideUI", "").GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 600f);
		GameObject window = Make.UI("window", root.transform, 400f, 300f, 300f, 420f);
		window.AddComponent<Image>();
		InventoryController inventory = window.AddComponent<InventoryController>();
		// There is one sprite per puzzle, sized from GameManager.numberOfPuzzles. Asset names are
		// 1-based, so index 0 loads item1.
		inventory.items = new Sprite[GameManager.numberOfPuzzles];
		for (int i = 0; i < inventory.items.Length; i++)
		{
			inventory.items[i] = Make.Asset<Sprite>("item" + (i + 1));
		}
		inventory.itemPrefab = Engine.Prefab("inventoryItem", true);
		inventory.itemPrefab.AddComponent<Image>();
		inventory.noItemsTextPrefab = Engine.Prefab("noItemsText", true);
		inventory.noItemsTextPrefab.AddComponent<Text>().text = "No items";
		// ItemMask and its child Items are both 260 by 300 at zero offset. The scroll buttons,
		// centred 180 above and below, stay inside the 420-high window, whose edges are at 210.
		Make.UI("Items", Make.UI("ItemMask", window.transform, 0f, 0f, 260f, 300f).transform, 0f, 0f, 260f, 300f);
		Make.Button("ButtonUp", window.transform, 0f, 180f, 60f, 30f, inventory, "ScrollUp");
		Make.Button("ButtonDown", window.transform, 0f, -180f, 60f, 30f, inventory, "ScrollDown");
		return root;
	}

	static GameObject ColorButtonsPrefab()
	{
		GameObject root = Engine.Prefab("colorButtons", true);
		((RectTransform)root.transform).sizeDelta = Vector2.zero;
		ColorButtonsController controller = root.AddComponent<ColorButtonsController>();
		Make.Animate(root, Make.Clip("ColorButtonsAppear", 0.3f, "EnableClose"), Make.Clip("ColorButtonsDisappear", 0.3f, "DestroyAfterHide"));
		string[] names = { "Red", "Green", "Blue", "White" };
		string[] colors = { "255,0,0", "0,255,0", "0,0,255", "255,255,255" };
		for (int i = 0; i < names.Length; i++)
		{
			// The 36-pixel buttons sit at x -60, -20, 20 and 60, leaving 4 pixels between
			// neighbours. Each sends its RGB string to Press, for example 0,0,255 for Blue.
			Make.Button(names[i], root.transform, -60f + 40f * i, 50f, 36f, 36f, controller, "Press", colors[i]);
		}
		return root;
	}
}
