/*
 * Cancel action: closes all UI, then brings back the start menu on the main screen, or the
 * game-over menu if the player is dead.
 */
using UnityEngine;

public class UICancelButton : MonoBehaviour
{
    void Start()
    {

	}

	void Update()
    {

	}

    public void HideUI()
    {
        UIFactory.HideAll();

        if (Application.loadedLevelName == "mainScreen")
        {
            UIFactory.instance.CreateStartScreenMenu();
        }
        else if (!Player.alive)
        {
            UIFactory.instance.CreateGameOverMenu();
        }
    }
}
