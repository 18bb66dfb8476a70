/*
 * Closes all UI panels, but only while the player is alive.
 */
using UnityEngine;

public class UIHidder : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void HideUI()
    {
        if (Player.alive)
        {
            UIFactory.HideAll();
        }
    }
}
