/*
 * Tracks a puzzle as a bitmask of unsolved parts. Pieces call SetFlag when wrong and RemoveFlag
 * when right. The first time every bit is clear, it plays a sound and reveals the gifts with an
 * effect. Only the solved flag is saved.
 */
using UnityEngine;

public class PuzzleController : MonoBehaviour {

	public int countOfObjectsInPuzzle;
	public GameObject[] gifts;
	public GameObject solvedPrefab;

	private bool puzzleSolved;
	private int state = 0;
	public AudioClip puzzleSolvedClip;

	// Use this for initialization
	void Start () {
		puzzleSolved = false;
		// All countOfObjectsInPuzzle low bits start set; with 3 parts, (1 << 3) - 1 = 7, which is
		// binary 111.
		state = (1 << countOfObjectsInPuzzle) - 1;
		Load();
	}

	void OnEnable() {
		SaveLoad.OnSave += Save;
	}
	
	void OnDisable() {
		SaveLoad.OnSave -= Save;
	}
	
	void Save(string saveName) {
		PlayerPrefs.SetInt(saveName + name + "puzzleSolved", puzzleSolved ? 1:0);
	}
	
	void Load() {
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");
		puzzleSolved = PlayerPrefs.GetInt(saveToLoad + name + "puzzleSolved", 0) == 1 ? true:false;
		// After loading a solved puzzle, only gifts that carry a ButtonInteract are shown again.
		if(puzzleSolved) {
			foreach (GameObject gift in gifts) {
				if(gift.GetComponent<ButtonInteract>() != null) {
					gift.SetActive(true);
					Instantiate(solvedPrefab, gift.transform.position, Quaternion.Euler(-90f, 0f, 0f));
				}
			}
		}
	}

	public void SetFlag(int flag) {
		state = state | (1 << flag);
		CheckIfSolved();
	}

	public void RemoveFlag(int flag) {
		// This equals state & ~(1 << flag); starting from 7, removing flag 1 gives 5.
		state = ~(~state | (1 << flag));
		CheckIfSolved();
	}

	void CheckIfSolved() {
		if (state == 0 && !puzzleSolved) {
			puzzleSolved = true;
			AudioSource.PlayClipAtPoint(puzzleSolvedClip, transform.position);
			ShowGifts();
		}
	}

	void ShowGifts() {
		foreach (GameObject gift in gifts) {
			gift.SetActive(true);
			Instantiate(solvedPrefab, gift.transform.position, Quaternion.Euler(-90f, 0f, 0f));
		}
	}
}
