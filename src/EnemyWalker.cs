/*
 * Drives an AIPath agent toward a target transform. Run sets the target and enables both movement
 * and path search, Stop and Resume toggle only movement, and Deactivate turns both off. Start
 * calls Deactivate, so the walker stays idle until Run.
 */
using System;
using Pathfinding;
using UnityEngine;

[RequireComponent(typeof(AIPath))]
public class EnemyWalker : MonoBehaviour
{
	public event Action OnMoveComplete;

	public float speed {
		get {return aiPath.speed;}
		set {aiPath.speed = value;}
	}
	
	private bool isActive;
	private AIPath aiPath;
	public float stopDistance = 1f;
	private bool onceLookOnTarget = true;

	void Awake()
	{
		aiPath = GetComponent<AIPath>();
	}

	void Start()
	{
		Deactivate();
	}

	void Update()
	{
		if (!isActive)
		{
			return;
		}
		if (aiPath.target == null)
		{
			return;
		}
		
		// While within stopDistance of the target, it faces the target once per Run but raises
		// OnMoveComplete on every frame it stays in range, so subscribers get repeated calls.
		if (Vector3.Distance(aiPath.GetFeetPosition(), aiPath.target.position) < stopDistance)
		{
			if (onceLookOnTarget)
			{
				onceLookOnTarget = false;
				transform.LookAt(aiPath.target);
			}
			if (OnMoveComplete != null)
			{
				OnMoveComplete();
			}
		}
	}

	public void Run(Transform target)
	{
		aiPath.target = target;
		onceLookOnTarget = true;
		isActive = true;
		aiPath.canMove = true;
		aiPath.canSearch = true;
	}

	public void Stop()
	{
		aiPath.canMove = false;
	}

	public void Resume()
	{
		aiPath.canMove = true;
	}

	public void Deactivate()
	{
		isActive = false;
		aiPath.canMove = false;
		aiPath.canSearch = false;
	}
}
