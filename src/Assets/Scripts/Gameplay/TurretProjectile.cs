/*
 * Flies toward the transform given by SetDestination at speed units per second. On touching any
 * collider whose root is that target, it deals 1 damage through TakeDamage and destroys itself. It
 * also destroys itself when the target is gone or was never set.
 */
using UnityEngine;

public class TurretProjectile : MonoBehaviour {

    public float speed = 4f;


    private Transform target;

    void Start()
    {

    }

    void Update()
    {

        if (target)
        {
            transform.Translate((target.position - transform.position).normalized * Time.deltaTime * speed);

        } else
        {
            Destroy(gameObject);
        }

    }

    public void SetDestination(Transform newTarget)
    {
        target = newTarget;
    }

    void OnTriggerStay(Collider other)
    {
        // Compares roots, so hitting any child collider of the target counts.
        if (other.transform.root == target)
        {
            Debug.Log("TT" + other.transform.name);
            var targetMod = target.GetComponent<TakeDamage>();
            targetMod.TakeDmg(1);
            target = null;
            Destroy(gameObject);
        }
    }
}
