/*
 * Turret tracks enemy root objects inside its trigger sphere and, each frame, picks one to face
 * and shoot. It prefers visible targets, and nearer ones among equals. Each shot spawns a
 * TurretProjectile homing on the target's transform, and the turret destroys its whole root object
 * when its shot count reaches zero. A static registry holds the live turrets. On save, the energy
 * value of the remaining shots is added to a stored extra-energy key; DestroyTurret instead drops
 * a battery holding that energy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turret : MonoBehaviour {

    private List<GameObject> targets = new List<GameObject>();

    /// <summary>
    /// Shared by all turrets; each adds itself in Start and removes itself in OnDestroy.
    /// </summary>
    public static List<Turret> turrets = new List<Turret>();

    public GameObject batteryPrefab;
    public GameObject projectilePrefab;

    public float attackDistance = 5f;
    public int shots = 3;
    public float attackSpeed = 2f;

    private float attackDelay;
    private Transform projectileStart;

	void Start () {
        projectileStart = transform.FindChild("projectiles start");

        // The trigger radius matches attackDistance, so OnTriggerEnter/Exit keep the targets list
        // to enemies within attack range.
        GetComponent<SphereCollider>().radius = attackDistance;
        turrets.Add(this);

        // Replaces whatever shot count was set in the inspector.
        shots = GameManager.GetTurretShots();
	}

    void OnDestroy()
    {
        turrets.Remove(this);
    }

    void Update()
    {
        if (targets.Count != 0)
        {
            GameObject minTarget = null;
            // Starting one unit above the range means the first entry checked always wins the
            // distance test.
            float minDistance = attackDistance + 1;
            float distance = 0;
            bool minVisible = false;
            RaycastHit Hit;
            for (int i = 0; i < targets.Count; i++)
            {
                try
                {
                    // A target counts as visible when the first thing the line hits has the target
                    // as its root; an exception for an entry (for example a null Hit.collider or a
                    // destroyed target) lands in the empty catch and skips that entry.
                    Physics.Linecast(transform.position, targets[i].transform.position, out Hit);
                    distance = Vector3.Distance(transform.position, targets[i].transform.position);
                    // Selection rule: a visible target beats any non-visible one, whatever the
                    // distances; once one is held, non-visible entries are skipped; otherwise the
                    // nearer wins. Example: A hidden at 2 units, B visible at 4 gives B.
                    if (minVisible && Hit.collider.transform.root.gameObject != targets[i])
                        continue;
                    if (!minVisible && Hit.collider.transform.root.gameObject == targets[i])
                    {
                        minTarget = targets[i];
                        minVisible = true;
                        minDistance = distance;
                    }
                    else if (distance < minDistance)
                    {
                        minTarget = targets[i];
                        minVisible = Hit.collider.transform.root.gameObject == targets[i] ? true : false;
                        minDistance = distance;
                    }
                    else
                    {
                        if (minVisible)
                            Debug.Log("Visible");
                    }
                }
                catch
                {

                }
            }

            if (minTarget != null)
            {
                Vector3 lookVector = minTarget.transform.position;
                // Flattening the height keeps the turret rotating only around its vertical axis.
                lookVector.y = transform.position.y;
                transform.LookAt(lookVector);
                // attackDelay counts down every frame, so with attackSpeed 2 the turret fires at
                // most once per 2 seconds.
                if (minVisible && attackDelay <= 0f)
                {
                    var target = minTarget.GetComponent<TakeDamage>();
                    if (target.Alive())
                    {
                        // Damage is reserved here at fire time; the projectile applies it on
                        // contact.
                        target.PrepareDmg(1);
                        GameObject bullet = (GameObject)Instantiate(projectilePrefab, projectileStart.position, Quaternion.identity);
                        Debug.Log("SHOOOT: " + minTarget.transform.position);
                        bullet.GetComponent<TurretProjectile>().SetDestination(minTarget.transform);
                        attackDelay = attackSpeed;
                        shots--;
                        // With shots 3, the turret is removed right after its third shot.
                        if (shots == 0)
                        {
                            Destroy(transform.root.gameObject);
                        }
                    }
                }
            }

        }

        // The delay keeps falling while idle, so a turret that waited fires at once when a target
        // appears.
        attackDelay -= Time.deltaTime;
    }

    void OnEnable()
    {
        SaveLoad.OnSave += Save; // subscribe to event
    }

    void OnDisable()
    {
        SaveLoad.OnSave -= Save; // unsubscribe to event
    }

    void Save(string saveName)
    {
        // Adds to the existing value, so every turret present at save time contributes to the same
        // key.
        PlayerPrefs.SetInt(saveName + "PlayeradditionalEnergy", PlayerPrefs.GetInt(saveName + "PlayeradditionalEnergy", 0) + GameManager.GetTurretCost(shots));
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Enemy")
        {
            Debug.Log(other.transform.root.gameObject.name);
            // Stores the root object, so an enemy with several tagged colliders is listed once.
            if (!targets.Contains(other.transform.root.gameObject))
                targets.Add(other.transform.root.gameObject);
        }

    }

    void OnTriggerExit(Collider other)
    {

        if (other.tag == "Enemy")
        {
            targets.Remove(other.transform.root.gameObject);
        }
    }

    public void RemoveTarget(GameObject target)
    {
        targets.Remove(target);
    }

    public void DestroyTurret()
    {
        // Converts the remaining shots into battery energy before removing the turret hierarchy.
        GameObject battery = (GameObject)Instantiate(batteryPrefab, transform.position, Quaternion.identity);
        battery.GetComponent<BatteryController>().SetEnergy(GameManager.GetTurretCost(this.shots));
        Destroy(transform.root.gameObject);

    }
}
