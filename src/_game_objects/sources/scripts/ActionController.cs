/*
 * Handles clicks on menu buttons, one choice per open menu. The static isClicked latch is shared
 * by every button; the first accepted click sets it, and only a button's Start clears it. Each
 * handler also requires MenuController.enableClose and hides all UI through UIFactory.HideAll. It
 * then does one of three things: asks the player's PlayerBuilder to build something, calls a
 * SaveLoad operation, or after half a second asks the Canvas UIFactory to open a follow-up panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionController : MonoBehaviour 
{
	public string actionName;
	/// <summary>
	/// Static, so one flag is shared by all button instances; once set, every handler on every
	/// button ignores clicks until some instance's Start runs.
	/// </summary>
	public static bool isClicked;

	// Use this for initialization
	void Start () 
	{
		// Each button instance that starts clears the shared latch, so buttons on a newly created
		// panel accept a click again.
		isClicked = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ChooseAction()
	{
        if(!isClicked && MenuController.enableClose)
		{
			isClicked = true;
			UIFactory.HideAll();
			// actionName comes from the inspector; a value matching no branch still hides all UI
			// and sets the latch.
			if(actionName == "flyLight")
			{
				Transform player = Player.Get();
				if(player)
				{
					player.GetComponent<PlayerBuilder>().BuildFlyLight();
				}
			}
			else if(actionName == "turret")
			{
				Transform player = Player.Get();
				if(player)
				{
					player.GetComponent<PlayerBuilder>().BuildTurret();
				}
			}
			else if(actionName == "teleport1")
			{
				Transform player = Player.Get();
				if(player)
				{
					player.GetComponent<PlayerBuilder>().BuildTeleport(1);
				}
			}
			else if(actionName == "teleport2")
			{
				Transform player = Player.Get();
				if(player)
				{
					player.GetComponent<PlayerBuilder>().BuildTeleport(2);
				}
			}
            else if(actionName == "inventory")
            {
                // Invoke looks up the method by its string name after 0.5 s, so renaming
                // CreateInventory or the other Create methods breaks these calls with no compile
                // error.
                Invoke("CreateInventory", 0.5f);
            }
            else if(actionName == "menu")
            {
                Invoke("CreateEscMenu", 0.5f);
            }
        }
	}

	public void ChooseEscMenuAction()
	{
		if(!isClicked && MenuController.enableClose)
		{
			isClicked = true;
			UIFactory.HideAll();
			// Escape menu buttons are told apart by their GameObject name, which overwrites any
			// inspector value of actionName.
			actionName = name;
			if(actionName == "Continue")
			{
				//nothing
			}
			else if(actionName == "NewGame")
			{
				SaveLoad.NewGame();
			}
			else if(actionName == "Save")
			{
				Invoke("CreateSaveSlots", 0.5f);
			}
			else if(actionName == "Load")
			{
				Invoke("CreateLoadSlots", 0.5f);
			}
			else if(actionName == "Exit")
			{
				SaveLoad.Exit();
			}
		}
	}

	public void ChooseSaveAction()
	{
		if(!isClicked && MenuController.enableClose)
		{
			isClicked = true;
			UIFactory.HideAll();
			// The button's GameObject name is the save slot name, used as the prefix of every
			// PlayerPrefs key in that save.
			SaveLoad.Save(name);
		}
	}

	public void ChooseLoadAction()
	{
		if(!isClicked && MenuController.enableClose)
		{
			isClicked = true;
			UIFactory.HideAll();
			SaveLoad.Load(name);
		}
	}

    void CreateInventory()
    {
        GameObject.Find("Canvas").GetComponent<UIFactory>().CreateInventory();
    }

    void CreateEscMenu()
    {
        GameObject.Find("Canvas").GetComponent<UIFactory>().CreateEscMenu();
    }

    void CreateSaveSlots()
    {
        GameObject.Find("Canvas").GetComponent<UIFactory>().CreateSaveSlots();
    }

    void CreateLoadSlots()
    {
        GameObject.Find("Canvas").GetComponent<UIFactory>().CreateLoadSlots();
    }
}
