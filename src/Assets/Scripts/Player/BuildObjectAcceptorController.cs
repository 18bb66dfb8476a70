/*
 * Screen-space widget that follows its target's screen position every frame and offers Accept and
 * Cancel. Accept builds only if CanBuild passes, otherwise it leaves everything as is. Cancel
 * destroys the target hologram and leaves build mode. SetTarget must run before the first Update,
 * which reads target.
 */
using UnityEngine;

public class BuildObjectAcceptorController : MonoBehaviour {

    private Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 TargetPos = Camera.main.WorldToScreenPoint(target.position);
        transform.position = TargetPos;
    }

    public void Accept()
    {
        BuildObject buildObjectScript = target.GetComponent<BuildObject>();
        
        // A failed check does nothing, so the player can move the hologram and accept again.
        if (buildObjectScript.CanBuild()) {
            buildObjectScript.Build();
        }
    }

    public void Cancel()
    {
        Destroy(target.gameObject);
        PlayerBuilder.on = false;
        UIFactory.HideAll();
    }

    public void SetTarget(Transform newTarget) {
        target = newTarget;
        Vector3 TargetPos = Camera.main.WorldToScreenPoint(target.position);
        transform.position = TargetPos;
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
