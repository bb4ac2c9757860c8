// Stand-in for the pathfinding plug-in's AIPath: walks its transform straight at the target at speed, facing it.
using UnityEngine;

namespace Pathfinding
{
	public class AIPath : MonoBehaviour
	{
		public Transform target;
		public float speed;
		public bool canMove;
		public bool canSearch;

		public Vector3 GetFeetPosition()
		{
			return transform.position;
		}

		void Update()
		{
			if (!canMove || target == null)
			{
				return;
			}

			Vector3 goal = target.position;
			transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
			if ((goal - transform.position).magnitude > 0f)
			{
				transform.LookAt(target);
			}
		}
	}
}
