using UnityEngine;
using System.Collections.Generic;

public class EnemyMoving : MonoBehaviour
{
	public bool flying;
	public float flyingHeight = 0.5f;
	public float roamRadius = 5f;
	public List<EnemyMoving> group = new List<EnemyMoving>();
	public List<Transform> patrolPoints = new List<Transform>();
	List<Vector3> patrols = new List<Vector3>();
	bool inGroup;
	float stuckTime;
	float stuckDelay = 3f;
	int patrolIndex;
	EnemyControll controll;
	NavMeshAgent navMeshAgent;
	Vector3 startPosition;
	Animator animator;
	public Vector3 destPosition;

	float formationGap = 0.75f;

	void Start ()
	{
		/* Sets up the enemy's behaviour and starting variables
		 * including the patrol routes and group behaviour
		 */

		controll = GetComponent<EnemyControll> ();
		navMeshAgent = GetComponent<NavMeshAgent> ();
		startPosition = transform.position;
		destPosition = startPosition;
		patrolIndex = 0;

		//Add the road points to the list
		patrols.Add (transform.position);
		for (int i = 0; i < patrolPoints.Count; ++i)
		{
			patrols.Add (patrolPoints[i].position);
		}

		// Listed members are marked as followers, so they skip their own patrol or roam in
		// MakeMove.
		foreach(EnemyMoving others in group)
		{
			others.PutToGroup(true);
		}

		animator = GetComponentInChildren<Animator> ();
	}

	void OnDestroy()
	{
		//Move the group if leader has been destroyed
		if(group.Count != 0)
		{
			// The first surviving member becomes leader and takes the others. If every member is
			// gone, no one leads.
			EnemyMoving newLeader = null;
			for (int i = 0; i < group.Count; i++)
			{	
				if(group[i] == null)
				{
					continue;
				}
				if(newLeader == null)
				{
					newLeader = group[i];
					newLeader.PutToGroup(false);
				}
				else
				{
					newLeader.group.Add(group[i]);
				}
			}
		}
	}
	
	void Update()
	{
		animator.SetFloat ("speed", navMeshAgent.velocity.magnitude);
	}

	// Patrols or roams and moves the group along
	public void MakeMove ()
	{
		if (!inGroup)
		{
			// Arrival is checked on x and z within 0.2, so height differences don't block it. A
			// destination 100 or more away is also replaced.
			if ((Mathf.Abs (destPosition.x - transform.position.x) <= 0.2f
			    	&& Mathf.Abs (destPosition.z - transform.position.z) <= 0.2f)
				|| Vector3.Distance(destPosition, transform.position) >= 100)
			{
				//Goes to the next destination point
				controll.DisableAlert();
				
				if (patrolPoints.Count != 0)
				{
					destPosition = patrols[patrolIndex];
					// With 2 patrol points there are 3 entries, so the index runs 0, 1, 2, 0.
					patrolIndex = (patrolIndex + 1) % patrols.Count;
					
				}
				else
				{
					FreeRoam();
				}
			}
		}

		if (!controll.seeTarget)
		{
			// Counts as stuck after stuckDelay (3 s) with every velocity component at 0.1 or less.
			// It then roams to a new point.
			if(Mathf.Abs(navMeshAgent.velocity.x) > 0.1f || Mathf.Abs(navMeshAgent.velocity.y) > 0.1f || Mathf.Abs(navMeshAgent.velocity.z) > 0.1f) 
			{
				stuckTime = 0f;
			}
			else
			{
				stuckTime += Time.deltaTime;
			}

			if (stuckTime >= stuckDelay)
			{
				//Goes to the next point if has been stuck
				Debug.Log ("Stucked");
				stuckTime = 0f;
				FreeRoam();
			}
		}

		// Goes to the destination point
		navMeshAgent.SetDestination (destPosition);

		//Moves the enemy's group
		if (!controll.seeTarget && group.Count != 0)
		{
			MoveGroup();
		}
	}

	// Goes to the position given
	public void MakeMove(Vector3 pos)
	{
		destPosition = pos;
		navMeshAgent.SetDestination (pos);
	}

	//Sets the destination if it's closer than the previous destination
	public void SetDestination (bool first, Vector3 dest)
	{
		if (first)
		{
			destPosition = dest;
		}
		else
		{
			float currentDist = Vector3.Distance(transform.position, dest);
			float prevDist = Vector3.Distance(transform.position, destPosition);
			if (currentDist < prevDist)
			{
				destPosition = dest;
			}
		}
	}

	// Sets the destination given
	public void SetDestination(Vector3 dest)
	{
		destPosition = dest;
	}

	// Goes to a random position from the start position
	void FreeRoam()
	{
		Vector3 randomDirection = Random.insideUnitSphere * roamRadius;
		randomDirection += startPosition;

		NavMeshHit navHit;
		// Looks within roamRadius of the random point so the destination lies on the NavMesh.
		NavMesh.SamplePosition (randomDirection, out navHit, roamRadius, 1);

		Vector3 pos = navHit.position;

		destPosition = pos;
	}

	//Make the enemy fly
	public void Fly()
	{
		navMeshAgent.transform.position = new Vector3 (
		                                               navMeshAgent.transform.position.x,
		                                               navMeshAgent.transform.position.y + flyingHeight,
		                                               navMeshAgent.transform.position.z);
	}

	//Sets the enemy in the group
	public void PutToGroup(bool inGroup2)
	{
		inGroup = inGroup2;
	}

	//Moves the enemy's group
	void MoveGroup()
	{
		int i = 0;
		// Loops over a copy so destroyed members can be removed inside the loop. i counts only
		// live members.
		foreach (EnemyMoving others in group.ToArray())
		{
			if (others == null)
			{
				group.Remove(others);
				continue;
			}

			// Even slots sit right-behind and odd slots left-behind, (i+1)*gap away on x and z:
			// 0.75, 1.5, 2.25...
			if (i % 2 == 0)
			{
				others.SetDestination(new Vector3(
				gameObject.transform.position.x + (formationGap + i*formationGap), 
				gameObject.transform.position.y, 
				gameObject.transform.position.z - (formationGap + i*formationGap)));
			}
			else
			{
				others.SetDestination(new Vector3(
				gameObject.transform.position.x - (formationGap + i*formationGap), 
				gameObject.transform.position.y, 
				gameObject.transform.position.z - (formationGap + i*formationGap)));
			}

			i++;
		}

	}
}
