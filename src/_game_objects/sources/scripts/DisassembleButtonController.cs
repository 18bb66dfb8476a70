/*
 * A screen-space button kept 1.5 units above a teleport or turret. Disassemble picks the action by
 * tag: the two teleport tags call DestroyTeleport, and a first child tagged Turret calls
 * DestroyTurret. It then hides all UI. Hide destroys the button immediately.
 */
using UnityEngine;

public class DisassembleButtonController : MonoBehaviour {

	private Transform disassembleTarget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		PlaceTargetAbove();
	}

	public void Disassemble()
	{
		if(disassembleTarget.tag == "TeleportLocalRed" || disassembleTarget.tag == "TeleportLocalBlue")
		{
			disassembleTarget.GetComponent<TeleportLocalController>().DestroyTeleport();
		}
		else if(disassembleTarget.GetChild(0).tag == "Turret")
		{
			disassembleTarget.GetComponentInChildren<Turret>().DestroyTurret();
		}
		UIFactory.HideAll();
	}

	void PlaceTargetAbove()
	{
		if(disassembleTarget)
		{
			transform.position = Camera.main.WorldToScreenPoint(disassembleTarget.position + disassembleTarget.up * 1.5f);
		}
	}

	public void SetTarget(Transform target)
	{
		disassembleTarget = target;
		PlaceTargetAbove();
	}

	public void Hide()
	{
		Object.Destroy(gameObject);
	}
}
