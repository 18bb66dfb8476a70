/*
 * A pushable puzzle crate. GetNearestPosition works out which side the player stands on and which
 * arrow pair belongs to that side, and SetActiveArrows shows that pair. CheckMovingArea hides any
 * arrow that would push the crate past the edge of movingArea, and tells the parent
 * PuzzleController whether the crate sits on a goal spot. The crate's local position is saved per
 * save name, keyed by the parent and crate names. Load runs the check once, so the puzzle flag
 * matches the restored position.
 */
using UnityEngine;

public class CrateController : MonoBehaviour {

	/// <summary>
	/// Static, so every crate shares it; while it is true, CheckMovingArea leaves the arrows as
	/// they are.
	/// </summary>
	public static bool moving = false;
	public int flag;
	public Vector3 rightPosition;
	public Vector3[] altPositions;
	public Rect movingArea;

	private bool arrowsShown;
	private GameObject arrowX1, arrowX2, arrowZ1, arrowZ2;
	private bool allowArrowX1, allowArrowX2, allowArrowZ1, allowArrowZ2;
	private GameObject activeArrow1, activeArrow2;
	private PuzzleController puzzleCtrl;
	/// <summary>
	/// Tolerance, in world units, used for both the edge and the goal-position comparisons.
	/// </summary>
	private float e = 0.1f;

	// Use this for initialization
	void Start () {
		arrowX1 = transform.FindChild("arrows/crateArrowX1").gameObject;
		arrowX2 = transform.FindChild("arrows/crateArrowX2").gameObject;
		arrowZ1 = transform.FindChild("arrows/crateArrowZ1").gameObject;
		arrowZ2 = transform.FindChild("arrows/crateArrowZ2").gameObject;
		arrowsShown = false;
		puzzleCtrl = GetComponentInParent<PuzzleController>();
		Load();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
		SaveLoad.OnSave += Save;
	}

	void OnDisable() {
		SaveLoad.OnSave -= Save;
	}

	void Save(string saveName) {
		PlayerPrefs.SetFloat(saveName + transform.parent.name + name + "positionX", transform.localPosition.x);
		PlayerPrefs.SetFloat(saveName + transform.parent.name + name + "positionY", transform.localPosition.y);
		PlayerPrefs.SetFloat(saveName + transform.parent.name + name + "positionZ", transform.localPosition.z);
	}

	void Load() {
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");
		if (saveToLoad != "default") {
			transform.localPosition = new Vector3(PlayerPrefs.GetFloat(saveToLoad + transform.parent.name + name + "positionX"), PlayerPrefs.GetFloat(saveToLoad + transform.parent.name + name + "positionY"), PlayerPrefs.GetFloat(saveToLoad + transform.parent.name + name + "positionZ"));
		}
		CheckMovingArea();
	}

	/// <summary>
	/// movingArea.x and width bound world x, and movingArea.y and height bound world z. Example:
	/// with x 0 and width 4, a crate at x 3.95 gives abs(3.95 - 4) = 0.05, which is below 0.1, so
	/// arrow X1 is hidden.
	/// </summary>
	public void CheckMovingArea() {
		if (arrowsShown && !moving) {
			allowArrowX1 = allowArrowX2 = allowArrowZ1 = allowArrowZ2 = true;

			if (Mathf.Abs(transform.position.x - (movingArea.x + movingArea.width)) < e) {
				allowArrowX1 = false;
			}
			if (Mathf.Abs(transform.position.x - movingArea.x) < e) {
				allowArrowX2 = false;
			}
			if (Mathf.Abs(transform.position.z - (movingArea.y + movingArea.height)) < e) {
				allowArrowZ1 = false;
			}
			if (Mathf.Abs(transform.position.z - movingArea.y) < e) {
				allowArrowZ2 = false;
			}

			// Only arrows in the currently active pair are updated; the other pair keeps its
			// state.
			if (arrowX1 == activeArrow1) {
				arrowX1.SetActive(allowArrowX1);
			}
			if (arrowX2 == activeArrow2) {
				arrowX2.SetActive(allowArrowX2);
			}
			if (arrowZ1 == activeArrow1) {
				arrowZ1.SetActive(allowArrowZ1);
			}
			if (arrowZ2 == activeArrow2) {
				arrowZ2.SetActive(allowArrowZ2);
			}
		}

		// Landing on rightPosition or on any of altPositions clears this crate's flag. Anywhere
		// else sets the flag, which keeps the puzzle from counting as solved.
		bool onTargetPoint = false;
		if (Vector3.Distance(rightPosition, transform.localPosition) < e) {
			onTargetPoint = true;
		} else {
			foreach (Vector3 pos in altPositions) {
				if (Vector3.Distance(pos, transform.localPosition) < e) {
					onTargetPoint = true;
				}
			}
		}
		if (onTargetPoint) {
			puzzleCtrl.RemoveFlag(flag);
		} else {
			puzzleCtrl.SetFlag(flag);
		}
	}

	/// <summary>
	/// activeArrow1 and activeArrow2 are assigned in GetNearestPosition, so that method must run
	/// before this one.
	/// </summary>
	public void SetActiveArrows (bool value) {
		arrowsShown = value;
		activeArrow1.SetActive(value);
		activeArrow2.SetActive(value);
		CheckMovingArea();
	}

	/// <summary>
	/// The four candidates lie 0.6 units off each side of the crate and 0.25 lower. The one closest
	/// to the player wins, and a tie keeps the earlier candidate. Either X side selects the X arrow
	/// pair, and either Z side selects the Z pair.
	/// </summary>
	public Vector3 GetNearestPosition (Vector3 playerPosition) {
		float offset = 0.6f;
		Vector3 newPosX1 = transform.position + new Vector3(-offset, -0.25f, 0f);
		Vector3 newPosX2 = transform.position + new Vector3(offset, -0.25f, 0f);
		Vector3 newPosZ1 = transform.position + new Vector3(0f, -0.25f, -offset);
		Vector3 newPosZ2 = transform.position + new Vector3(0f, -0.25f, offset);
		float dist = Vector3.Distance(playerPosition, newPosX1);
		Vector3 perspectPos = newPosX1;
		activeArrow1 = arrowX1;
		activeArrow2 = arrowX2;

		float temp = Vector3.Distance(playerPosition, newPosX2);
		if (temp < dist) {
			perspectPos = newPosX2;
			dist = temp;
			activeArrow1 = arrowX1;
			activeArrow2 = arrowX2;
		}
		temp = Vector3.Distance(playerPosition, newPosZ1);
		if (temp < dist) {
			perspectPos = newPosZ1;
			dist = temp;
			activeArrow1 = arrowZ1;
			activeArrow2 = arrowZ2;
		}
		temp = Vector3.Distance(playerPosition, newPosZ2);
		if (temp < dist) {
			perspectPos = newPosZ2;
			dist = temp;
			activeArrow1 = arrowZ1;
			activeArrow2 = arrowZ2;
		}

		return perspectPos;
	}

}
