/*
 * A floor lamp whose colour, set through SetColor, tints the third material of its mesh and a
 * child spotlight. It clears its puzzle flag when the colour equals rightColor. The colour is
 * saved per save name as three channels, keyed by the parent and lamp names, and reapplied on
 * load.
 */
using UnityEngine;

public class FloorColorLampController : MonoBehaviour {

	public int flag;
	public Color rightColor;

	private Light spotLight;
	private Material blobMaterial;
	private PuzzleController puzzleCtrl;
	
	// Use this for initialization
	void Start () {
		spotLight = GetComponentInChildren<Light>();
		blobMaterial = GetComponentInChildren<MeshRenderer>().materials[2];
		puzzleCtrl = GetComponentInParent<PuzzleController>();
		// Start reports white first, so the flag begins set unless rightColor is white; Load may
		// then overwrite it.
		CheckColor(Color.white);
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
		PlayerPrefs.SetFloat(saveName + transform.parent.name + name + "R", blobMaterial.color.r);
		PlayerPrefs.SetFloat(saveName + transform.parent.name + name + "G", blobMaterial.color.g);
		PlayerPrefs.SetFloat(saveName + transform.parent.name + name + "B", blobMaterial.color.b);
	}
	
	void Load() {
		string saveToLoad = PlayerPrefs.GetString("saveToLoad", "default");
		if (saveToLoad != "default") {
			SetColor(new Color(PlayerPrefs.GetFloat(saveToLoad + transform.parent.name + name + "R"), PlayerPrefs.GetFloat(saveToLoad + transform.parent.name + name + "G"), PlayerPrefs.GetFloat(saveToLoad + transform.parent.name + name + "B")));
		}
	}
	
	public void SetColor (Color color) {
		blobMaterial.color = color;
		// White counts as no colour, so the spotlight is switched off rather than lit white.
		if (color == Color.white) {
			spotLight.enabled = false;
		} else {
			spotLight.enabled = true;
			spotLight.color = color;
		}
		CheckColor(color);
	}

	void CheckColor (Color color) {
		// Without a PuzzleController parent, the lamp still changes colour but reports nothing.
		if (puzzleCtrl) {
			if (color == rightColor) {
				puzzleCtrl.RemoveFlag(flag);
			} else {
				puzzleCtrl.SetFlag(flag);
			}
		}
	}

}
