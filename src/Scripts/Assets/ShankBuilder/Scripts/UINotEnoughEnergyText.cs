/*
 * Red warning text that fades in, holds and fades out. ShowMessage ignores calls while the text is
 * already showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UINotEnoughEnergyText : MonoBehaviour
{
    private static bool showing;
    private Text text;
    private static UINotEnoughEnergyText instance;

    void Start()
    {
        showing = false;
        text = GetComponent<Text>();
        instance = GetComponent<UINotEnoughEnergyText>();
    }

    void Update()
    {

    }

    public static void ShowMessage()
    {
        if (!showing)
        {
            instance.ShowAndHide();
        }
    }

    public void ShowAndHide()
    {
        showing = true;
        StartCoroutine(ShowAndHideCoroutine());
    }

    System.Collections.IEnumerator ShowAndHideCoroutine()
    {
        float t = 0;
        // At two per second each phase takes half a second: fade in while t goes from 0 to 1, hold
        // while it goes from 1 to 2, then reset t to 1 and fade out.
        while (t < 1f)
        {
            t += Time.deltaTime * 2f;
            text.color = new Color(1, 0, 0, t);
            yield return null;
        }

        while (t < 2f)
        {
            t += Time.deltaTime * 2f;
            yield return null;
        }

        t = 1;
        while (t > 0f)
        {
            t -= Time.deltaTime * 2f;
            text.color = new Color(1, 0, 0, t);
            yield return null;
        }

        // Forces alpha to exactly 0, since the last step may go below zero.
        text.color = new Color(1, 0, 0, 0);
        showing = false;
    }
}
