/*
 * Menu panel whose Hide plays its disappear animation only after EnableClose has been called. The
 * flag is static and shared by all menus, and any menu's Start clears it.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static bool enableClose;

    void Start()
    {
        enableClose = false;
	}

    void Update()
    {

    }

    public void Hide()
    {
        if (enableClose)
        {
            GetComponent<Animation>().Play("ActionsDisappear");
        }
    }

    public void EnableClose()
    {
        enableClose = true;
    }

    public void DestroyAfterHide()
    {
        Destroy(gameObject);
    }
}
