/*
 * Central owner of the Canvas UI panels. Each panel kind has a prefab and one static reference, so
 * at most one of each exists. A Create method instantiates the prefab under the canvas only when
 * that reference is null. Each Is...Shown test relies on Unity treating destroyed objects as null,
 * so a panel counts as shown until its own controller destroys it after its hide animation.
 * HideAll asks every shown panel to hide, and Update maps Escape and Tab onto these calls.
 */
using UnityEngine;

public class UIFactory : MonoBehaviour
{
    public GameObject sliderPrefab;
    public GameObject rotationPrefab;
    public GameObject menuPrefab;
    public GameObject buildObjectAcceptorPrefab;
    public GameObject disassembleButtonPrefab;
    public GameObject inventoryPrefab;
    public GameObject colorButtonsPrefab;
    public GameObject escMenuPrefab;
    public GameObject saveSlotsPrefab;
    public GameObject loadSlotsPrefab;
    public GameObject gameOverMenuPrefab;
    public GameObject startScreenMenuPrefab;
    public GameObject gameWinMenuPrefab;

    /// <summary>
    /// Static so the Is...Shown checks and HideAll work without an instance; Start resets only
    /// slider and rotation.
    /// </summary>
    private static GameObject slider = null;
    private static GameObject rotation;
    private static GameObject menu;
    private static GameObject buildObjectAcceptor;
    private static GameObject disassembleButton;
    private static GameObject inventory;
    private static GameObject colorButtons;
    private static GameObject escMenu;
    private static GameObject saveSlots;
    private static GameObject loadSlots;
    private static GameObject gameOverMenu;
    private static GameObject startScreenMenu;
    private static GameObject gameWinMenu;
    /// <summary>
    /// True only in the mainScreen scene, and it makes HideAll bring the start menu back.
    /// </summary>
    private static bool startScreen;

    public static UIFactory instance;

    void Start()
    {
        startScreen = false;

        // Used by static code that needs a UIFactory, such as HideAll on the start screen and
        // ShowWinMessage.
        instance = transform.GetComponent<UIFactory>();
        slider = null;
        rotation = null;

        if (Application.loadedLevelName == "mainScreen")
        {
            startScreen = true;
            CreateStartScreenMenu();
        }
    }

    void Update()
    {
        // Escape closes everything if anything is open, and otherwise opens the escape menu. Both
        // keys are ignored while the minimap is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !MiniMapCameraController.opened)
        {
            if (UIShown())
            {
                HideAll();
            }
            else
            {
                CreateEscMenu();
            }
        }

        // Tab opens the menu only when nothing else is shown, and closes everything only when the
        // menu is one of the open panels.
        if (Input.GetKeyDown(KeyCode.Tab) && !MiniMapCameraController.opened)
        {
            if (!UIShown())
            {
                CreateMenu();
            }
            else if (IsMenuShown())
            {
                HideAll();
            }
        }
    }

    public static void HideAll()
    {
        // While PlayerBuilder.on is set, nothing is hidden.
        if (PlayerBuilder.on)
        {
            return;
        }

        // Each Hide starts that panel's own animation or fade. The reference stays set until the
        // panel destroys itself, so Create calls made in between do nothing.
        if (IsSliderShown())
        {
            slider.GetComponent<SliderController>().Hide();
        }

        if (IsRotationShown())
        {
            rotation.GetComponent<RotationController>().Hide();
        }

        if (IsBuildObjectAcceptorShown())
        {
            buildObjectAcceptor.GetComponent<BuildObjectAcceptorController>().Hide();
        }

        if (IsDisassembleButtonShown())
        {
            disassembleButton.GetComponent<DisassembleButtonController>().Hide();
        }

        if (IsInventoryShown())
        {
            // Inventory and slot menus keep their controllers on a child, hence
            // GetComponentInChildren.
            inventory.GetComponentInChildren<InventoryController>().Hide();
        }

        if (IsEscMenuShown())
        {
            escMenu.GetComponentInChildren<MenuController>().Hide();
        }

        if (IsSaveSlotsShown())
        {
            saveSlots.GetComponentInChildren<MenuController>().Hide();
        }

        if (IsLoadSlotsShown())
        {
            loadSlots.GetComponentInChildren<MenuController>().Hide();
        }

        if (IsColorButtonsShown())
        {
            colorButtons.GetComponent<ColorButtonsController>().Hide();
        }

        if (IsMenuShown())
        {
            menu.GetComponent<MenuController>().Hide();
        }

        if (IsGameOverMenuShown())
        {
            gameOverMenu.GetComponent<MenuController>().Hide();
        }

        if (IsStartScreenMenuShown())
        {
            startScreenMenu.GetComponent<MenuController>().Hide();
        }

        if (IsGameWinMenuShown())
        {
            gameWinMenu.GetComponent<MenuController>().Hide();
        }

        // CreateStartScreenMenu only builds a new menu if none exists, and a start menu that is
        // still hiding counts as existing.
        if (startScreen)
        {
            instance.CreateStartScreenMenu();
        }
    }

    public bool UIShown()
    {
        // The start screen menu is left out, so on the main screen Escape can open the escape menu
        // over it and Tab can open the menu.
        return IsSliderShown() ||
            IsRotationShown() ||
            IsMenuShown() ||
            IsBuildObjectAcceptorShown() ||
            IsDisassembleButtonShown() ||
            IsInventoryShown() ||
            IsEscMenuShown() ||
            IsSaveSlotsShown() ||
            IsLoadSlotsShown() ||
            IsColorButtonsShown() ||
            IsGameOverMenuShown() ||
            IsGameWinMenuShown();
    }

    public static bool IsSliderShown()
    {
        return slider != null;
    }

    public static bool IsRotationShown()
    {
        return rotation != null;
    }

    public static bool IsMenuShown()
    {
        return menu != null;
    }

    public static bool IsBuildObjectAcceptorShown()
    {
        return buildObjectAcceptor != null;
    }

    public static bool IsDisassembleButtonShown()
    {
        return disassembleButton != null;
    }

    public static bool IsInventoryShown()
    {
        return inventory != null;
    }

    public static bool IsEscMenuShown()
    {
        return escMenu != null;
    }

    public static bool IsSaveSlotsShown()
    {
        return saveSlots != null;
    }

    public static bool IsLoadSlotsShown()
    {
        return loadSlots != null;
    }

    public static bool IsColorButtonsShown()
    {
        return colorButtons != null;
    }

    public static bool IsGameOverMenuShown()
    {
        return gameOverMenu != null;
    }

    public static bool IsStartScreenMenuShown()
    {
        return startScreenMenu != null;
    }

    public static bool IsGameWinMenuShown()
    {
        return gameWinMenu != null;
    }

    public void CreateMenu()
    {
        if (!IsMenuShown())
        {
            menu = Instantiate<GameObject>(menuPrefab);
            // worldPositionStays false keeps the prefab's own layout relative to the canvas.
            menu.transform.SetParent(transform, false);
        }
    }

    public void CreateSlider(LightObject lightObject)
    {
        if (!IsSliderShown())
        {
            slider = Instantiate<GameObject>(sliderPrefab);
            slider.transform.SetParent(transform, false);
            slider.GetComponent<SliderController>().SetLightObject(lightObject);

            // The slider opens at the light's current value, e.g. a light reporting 0.5 opens it
            // at 0.5.
            float value = lightObject.GetSliderValue();
            slider.GetComponent<SliderController>().beginValue = value;
            slider.GetComponentInChildren<UnityEngine.UI.Slider>().value = value;
        }
    }

    public void CreateRotation(Transform rotationTarget)
    {
        if (!IsRotationShown())
        {
            rotation = Instantiate<GameObject>(rotationPrefab);
            rotation.transform.SetParent(transform, false);
            // Sets the target before the handle's Start runs, so Start can place the handle behind
            // the target straight away.
            rotation.GetComponent<RotationController>().SetRotationTarget(rotationTarget);
        }
    }

    public void CreateBuildObjectAcceptor(Transform target)
    {
        if (!IsBuildObjectAcceptorShown())
        {
            buildObjectAcceptor = Instantiate<GameObject>(buildObjectAcceptorPrefab);
            buildObjectAcceptor.transform.SetParent(transform, false);
            buildObjectAcceptor.GetComponent<BuildObjectAcceptorController>().SetTarget(target);
        }
    }

    public void CreateDisassembleButton(Transform target)
    {
        if (!IsDisassembleButtonShown())
        {
            disassembleButton = Instantiate<GameObject>(disassembleButtonPrefab);
            disassembleButton.transform.SetParent(transform, false);
            disassembleButton.GetComponent<DisassembleButtonController>().SetTarget(target);
        }
    }

    public void CreateInventory()
    {
        if (!IsInventoryShown())
        {
            inventory = Instantiate<GameObject>(inventoryPrefab);
            inventory.transform.SetParent(transform, false);
        }
    }

    public void CreateEscMenu()
    {
        if (!IsEscMenuShown())
        {
            escMenu = Instantiate<GameObject>(escMenuPrefab);
            escMenu.transform.SetParent(transform, false);
        }
    }

    public void CreateSaveSlots()
    {
        if (!IsSaveSlotsShown())
        {
            saveSlots = Instantiate<GameObject>(saveSlotsPrefab);
            saveSlots.transform.SetParent(transform, false);
        }
    }

    public void CreateLoadSlots()
    {
        if (!IsLoadSlotsShown())
        {
            loadSlots = Instantiate<GameObject>(loadSlotsPrefab);
            loadSlots.transform.SetParent(transform, false);
        }
    }

    public void CreateGameOverMenu()
    {
        if (!IsGameOverMenuShown())
        {
            gameOverMenu = Instantiate<GameObject>(gameOverMenuPrefab);
            gameOverMenu.transform.SetParent(transform, false);
        }
    }

    public void CreateStartScreenMenu()
    {
        if (!IsStartScreenMenuShown())
        {
            startScreenMenu = Instantiate<GameObject>(startScreenMenuPrefab);
            startScreenMenu.transform.SetParent(transform, false);
        }
    }

    public void CreateGameWinMenu()
    {
        if (!IsGameWinMenuShown())
        {
            gameWinMenu = Instantiate<GameObject>(gameWinMenuPrefab);
            gameWinMenu.transform.SetParent(transform, false);
        }
    }

    public void CreateColorButtons(Transform target)
    {
        if (!IsColorButtonsShown())
        {
            colorButtons = Instantiate<GameObject>(colorButtonsPrefab);
            colorButtons.transform.SetParent(transform, false);
            colorButtons.GetComponent<ColorButtonsController>().SetColorLamp(target);
        }
    }

    public void Win()
    {
        // Delays the win menu by five seconds; the string must match ShowWinMessage's name.
        Invoke("ShowWinMessage", 5f);
    }

    void ShowWinMessage()
    {
        instance.CreateGameWinMenu();
    }
}
