/*
 * Fills a text once in Start from the valueOf key. Unknown keys leave the text as it is, and
 * values are not refreshed later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextValue : MonoBehaviour
{
    public string valueOf;

	void Start()
    {
        Text text = GetComponent<Text>();

        if (valueOf == "energy")
        {
            text.text = Player.energy.ToString();
        }
        else if (valueOf == "turret")
        {
            text.text = GameManager.turretLevel.ToString() + " lvl";
        }
        else if (valueOf == "flyLight")
        {
            text.text = GameManager.flyLightLevel.ToString() + " lvl";
        }
        else if (valueOf == "turretProjectile")
        {
            // Turret level plus two, e.g. level 1 shows 3.
            text.text = ((GameManager.turretLevel - 1) + 3).ToString();
        }
        else if (valueOf == "flyLightDuration")
        {
            text.text = GameManager.GetFlyLightDuration().ToString() + " sec";
        }
    }

    void Update()
    {
        
    }
}
