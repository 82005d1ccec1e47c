/*
 * Moves this object along the `waypoits` array in a closed loop. It starts at `crruntpoint`, moves
 * at 5 units per second and faces the current waypoint.
 */
using UnityEngine;

public class CarMove : MonoBehaviour {
	public GameObject[] waypoits;
	public int crruntpoint;
	public int speed = 1;

	void Start () {
		transform.root.position = waypoits[crruntpoint].transform.position;

	}
	
	// Update is called once per frame
	void Update () {
		// Within 0.5 units of a waypoint it targets the next one. With 4 waypoints, leaving index
		// 3 gives 4, which is reset to 0.
		if (Vector3.Distance(transform.position,waypoits[crruntpoint].transform.position)<0.5 && crruntpoint<waypoits.Length)
			{
			crruntpoint++;
				
		}

		if (crruntpoint == waypoits.Length){
			crruntpoint=0;
		}

		transform.position = Vector3.MoveTowards (transform.position, waypoits [crruntpoint].transform.position, 5 * Time.deltaTime);
		transform.LookAt (waypoits [crruntpoint].transform.position);

	}
	}
