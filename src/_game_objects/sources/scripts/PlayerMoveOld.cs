/*
 * Grid mover: a click on a Ground collider runs a breadth-first search over _GM.map, where 0 marks
 * a free cell. Each frame the object moves along the stored path at speed, dropping each waypoint
 * as it is reached. Cells are encoded as x*1000+z integers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMoveOld : MonoBehaviour
{
	public int speed = 10;

	private List<Vector3> path = new List<Vector3>();

	void Start()
	{
	
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			Ray ray = GameObject.Find("Main Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		
			if(Physics.Raycast(ray, out hit))
			{
				if(hit.collider.tag == "Ground")
				{
					GetMovePath(hit.point);
				}
			}
		}
	
		if(path.Count > 0)
		{
			MakeMove();
		}
	}

	void GetMovePath(Vector3 dest)
	{
		// Snaps the target to a tile centre; with tileSize 1, x = 3.7 becomes 3.5.
		dest = new Vector3(Mathf.Floor(dest.x) + _GM.tileSize*0.5f, dest.y, Mathf.Floor(dest.z) + _GM.tileSize*0.5f);

		int normalizationX = 1000;
		// Cell key is x*1000+z, e.g. cell (3, 7) is 3007, so z must stay below 1000.
		int last = (int)Mathf.Floor(dest.x) * normalizationX;
		last += (int)Mathf.Floor(dest.z);

		// Maps each found cell to the cell it was reached from; the start maps to itself.
		SortedDictionary<int,int> visited = new SortedDictionary<int, int>();
		Queue<int> queue = new Queue<int>();

		int first;
		// While already moving, the search starts from the next waypoint so the current step
		// finishes.
		if(path.Count != 0)
		{
			first = (int)Mathf.Floor(path[0].x) * normalizationX + (int)Mathf.Floor(path[0].z);
		}
		else
		{
			first = (int)(Mathf.Floor(transform.position.x) * normalizationX + transform.position.z);
		}
		path.Clear();

		queue.Enqueue(first);
		visited.Add(first, first);
		// Ends when the queue empties or more than 1000 cells are known; if the target was never
		// found the path stays empty.
		while(queue.Count != 0 && visited.Count <= 1000)
		{
			int node = queue.Dequeue();
		
			int listPositionX = node / normalizationX;
			int listPositionY = node % normalizationX;
		
			int next;
		
			next = node + normalizationX;
			if(listPositionX + 1 < _GM.mapSizeX && _GM.map[next / normalizationX, next % normalizationX] == 0  && !visited.ContainsKey(next))
			{
				visited.Add(next, node);
				queue.Enqueue(next);
			}
		
			if(listPositionX - 1 >= 0)
			{
				next = node - normalizationX;
				if(_GM.map[next / normalizationX, next % normalizationX] == 0  && !visited.ContainsKey(next))
				{
					visited.Add(next, node);
					queue.Enqueue(next);
				}
			}

			next = node + 1;
			if(listPositionY + 1 < _GM.mapSizeY && _GM.map[next / normalizationX, next % normalizationX] == 0  && !visited.ContainsKey(next))
			{
				visited.Add(next, node);
				queue.Enqueue(next);
			}

			if(listPositionY - 1 >= 0)
			{
				next = node - 1;
				if(_GM.map[next / normalizationX, next % normalizationX] == 0  && !visited.ContainsKey(next))
				{
					visited.Add(next, node);
					queue.Enqueue(next);
				}
			}

			// Checked after each expansion, so the search stops as soon as the target is
			// discovered.
			if(visited.ContainsKey(last))
			{
				int work = last;
			
				// Follows parent links back to the start, inserting at the front so the path runs
				// from start to target, start included.
				while(work != first)
				{
					path.Insert(0, new Vector3(work/normalizationX + 0.5f, transform.position.y, work%normalizationX + 0.5f));
					visited.TryGetValue(work, out work);
				}
			
				path.Insert(0, new Vector3(work/normalizationX + 0.5f, transform.position.y, work%normalizationX + 0.5f));
				
				break;
			}
		}

		Debug.Log("path length = " + path.Count);
	}

	void MakeMove()
	{
		transform.position = Vector3.MoveTowards(transform.position, path[0], Time.deltaTime * speed);

		// Exact equality works because MoveTowards returns the target itself once it is within one
		// step.
		if(transform.position == path[0])
		{
			path.RemoveAt(0);
		}
	}
}
