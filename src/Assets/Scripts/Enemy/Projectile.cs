/*
 * Handles a fired rocket or bomb. Rockets damage a player they strike and vanish. Bombs stop on
 * contact, grow a warning sphere and light for detonationTime, then explode on destruction,
 * damaging the player within radius. Every projectile is destroyed after 10 s at the latest. The
 * static bombLocations list records reserved impact points: FindBombDestination picks and reserves
 * a spot that keeps a new blast clear of existing ones, and OnDestroy releases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Projectile : MonoBehaviour 
{
	public bool bomb;
	public float radius = 1f;
	public GameObject shooter;
	public Vector3 location;
	public GameObject boomPrefab;
	/// <summary>
	/// Shared across all projectiles; reads and writes go through lock(bombLocations) in the shown
	/// callers.
	/// </summary>
	public static List<Vector3> bombLocations = new List<Vector3> ();
	public AudioClip shootClip;
	public float detonationTime = 2;

	void Start ()
	{
		// if it's a rocket cause effect
		if(!bomb)
		{
			AudioSource.PlayClipAtPoint(shootClip, transform.position);
		}
		Destroy (gameObject, 10);
	}
	
	void Update ()
	{
	}

	void OnDestroy()
	{
		// if it's a bomb let it explode
		if(bomb)
		{
			// make the boom
			Instantiate (boomPrefab, transform.position, Quaternion.identity);

			// free the bomb location
			lock(bombLocations)
			{
				bombLocations.Remove(location);
			}

			// apply the damage
			Collider[] cols = Physics.OverlapSphere(transform.position, radius);
			foreach (Collider col in cols)
			{
				// The break limits each explosion to one hit on the player, even if several of its
				// colliders overlap the sphere.
				if(col.transform.root.tag == "Player")
				{
					col.transform.root.GetComponent<TakeDamage>().TakeDmg(1);
					break;
				}
			}
		}
	}

	// animate the bomb until it blows up
	IEnumerator DetonationBehaviour ()
	{
		Transform sphere = transform.Find("Sphere");
		Vector3 sphereStartScale = new Vector3(0.2f, 0.2f, 0.2f);
		// The sphere grows to the blast diameter, so it shows the damage area at detonation.
		Vector3 sphereEndScale = new Vector3(radius * 2, radius * 2, radius * 2);
		Light pointLight = GetComponentInChildren<Light> ();
		float lightStartIntensity = 1f;
		float lightEndIntensity = 8;
		float time = 0;
		while (time < detonationTime)
		{
			time += Time.deltaTime;
			sphere.localScale = Vector3.Lerp(sphereStartScale, 
			                                 sphereEndScale, time / detonationTime);
			pointLight.intensity = lightStartIntensity + (lightEndIntensity - lightStartIntensity) * 
				(time / detonationTime);
			yield return null;
		}
	}

	void OnCollisionEnter(Collision other)
	{

		// Ignores contact with the object that fired it.
		if(shooter != null && other.gameObject == shooter.gameObject)
		{
			return;
		}

		if(bomb)
		{
			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			StartCoroutine(DetonationBehaviour());
			// OnDestroy runs after this delay and performs the explosion and damage.
			Destroy(gameObject, detonationTime);
		}
		else
		{
			if(other.transform.tag == "Player")
			{
				other.transform.root.GetComponent<TakeDamage>().TakeDmg(1);
			}

			Destroy(gameObject);
		}
	}

	// finds the location to the bomb that causes minimal destruction
	public static Vector3 FindBombDestination(Vector3 target, float radius)
	{
		// nothing's been hit already
		if (bombLocations.Count < 1)
		{
			// The first bomb goes straight onto the target and is reserved there.
			bombLocations.Add(target);
			return target;
		}

		List<Vector3> validLocations = new List<Vector3>();
		validLocations.Add(target);
		
		foreach(Vector3 location in bombLocations)
		{
			Vector3 direction = new Vector3(target.x - location.x, 0, target.z - location.z);
			
			// if bombing the same location
			while(direction.x == 0 && direction.z == 0)
			{
				// When the target and bomb share x and z, a small random direction is drawn until
				// it is non-zero.
				direction = new Vector3(Random.Range(-0.2f, 0.2f), 0, Random.Range(-0.2f, 0.2f));
			}
			
			// find proper coordinates
			float magnitude = direction.x * direction.x + direction.z * direction.z;
			float distance = Mathf.Sqrt(magnitude);
			Vector3 unitDirection = direction / distance;
			// Candidates sit 2 * radius from each bomb, so the blasts just touch. With radius 1, a
			// bomb at the origin and a target at (0.5,0,0) yield (2,0,0) and (-2,0,0).
			Vector3 modifiedDistance = 2 * radius * unitDirection;
			if (!float.IsNaN(location.x + modifiedDistance.x))
			{
				validLocations.Add(location + modifiedDistance);
				validLocations.Add(location - modifiedDistance);
			}
		}
		
		// if there is at least two previous bombs find their intersections
		if (bombLocations.Count > 1)
		{
			foreach(Vector3 firstCircle in bombLocations)
			{
				float distance = 0;
				foreach(Vector3 otherCircle in bombLocations)
				{
					distance = Vector3.Distance(firstCircle, otherCircle);

					// Circles of radius 2r around two bombs meet only when the bombs are under 4r
					// apart. The equal-z check below avoids a division by zero, and it also skips
					// a bomb paired with itself.
					if(distance >= 4 * radius)
					{
						continue;
					}

					if(otherCircle.z - firstCircle.z == 0)
					{
						continue;
					}
					// circles' intersection math
					/* the problem is transformed into finding two circles intersections
					 * with a linear equation system */
					Vector3 middlePoint = new Vector3((firstCircle.x + otherCircle.x) / 2, 0, 
					                                  (firstCircle.z + otherCircle.z) / 2);
					float bisectorConstant = (otherCircle.x - firstCircle.x) * middlePoint.x +
						(otherCircle.z - firstCircle.z) * middlePoint.z;
					// The perpendicular bisector is written as z - firstCircle.z = a*x + b.
					// Substituting this into the circle of radius 2r around firstCircle gives A
					// x^2 + B x + C = 0, whose roots are the two crossing points.
					float a = (firstCircle.x - otherCircle.x) / (otherCircle.z - firstCircle.z);
					float b = bisectorConstant / (otherCircle.z - firstCircle.z) - firstCircle.z;
					float A = a * a + 1;
					float B = 2 * a * b - 2 * firstCircle.x;
					float C = b * b + firstCircle.x * firstCircle.x - 4 * radius * radius;
					float d = B * B - 4 * A * C;
					float point1 = (-B + Mathf.Sqrt(d)) / (2 * A);
					float point2 = (-B - Mathf.Sqrt(d)) / (2 * A);
					float z1 = (bisectorConstant + (firstCircle.x - otherCircle.x) * point1) / (otherCircle.z - firstCircle.z);
					float z2 = (bisectorConstant + (firstCircle.x - otherCircle.x) * point2) / (otherCircle.z - firstCircle.z);
					validLocations.Add(new Vector3 (point1, 0, z1));
					validLocations.Add(new Vector3 (point2, 0, z2));
				}
			}
		}

		//remove conflicting locations
        List<Vector3> toBeRemoved = new List<Vector3>();
        foreach (Vector3 existingBomb in bombLocations)
        {
            // A candidate strictly closer than radius to any existing bomb is dropped; in the
            // example above, the target itself, 0.5 away, goes.
            float closestDistance = radius;
            foreach (Vector3 possibleLocation in validLocations)
            {
                float distance = Vector3.Distance(existingBomb, possibleLocation);
                if (distance < closestDistance)
                {
                    toBeRemoved.Add(possibleLocation);
                }
            }

            // remove the locations in a separate pass so the list
            // is not modified while it is being iterated

            foreach (Vector3 location in toBeRemoved)
            {
                validLocations.Remove(location);
            }
            toBeRemoved.Clear();
        }
		
		//find closest point to the target and bomb there
		float minDistance = 999;
		// If every candidate was dropped, the target itself is used.
		Vector3 shootLocation = new Vector3 (target.x, target.y, target.z);
		foreach(Vector3 dest in validLocations)
		{
			float destDistance = Vector3.Distance(target, dest);
			if(destDistance < minDistance)
			{
				minDistance = destDistance;
				shootLocation = dest;
			}
		}
		
		Debug.DrawLine(target, shootLocation, Color.black, 2f);
		// The chosen point stays reserved until its bomb's OnDestroy removes it.
		bombLocations.Add(shootLocation);
		return shootLocation;
	}
}
