/*
 * Plays one of three Animator states on a door (a closed idle pose, or opening inward or outward)
 * and applies the one chosen in StartState when the scene starts.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Door : MonoBehaviour
{
	public enum State : int
	{
		Close = 0,
		OpenIn = 1,
		OpenOut = 2,
	}

	Animator Animator;

	public State StartState;

	void Awake ()
	{
		Animator = GetComponent<Animator>();
	}

	void Start ()
	{
		switch(StartState)
		{
		case State.Close:
			Close();
			break;
			
		case State.OpenIn:
			OpenIn();
			break;
			
		case State.OpenOut:
			OpenOut();
			break;
		}
	}
	
	void Update ()
	{
	
	}

	public void Close()
	{
		Animator.Play("Door Idle");
	}

	public void OpenIn()
	{
		Animator.Play("Door Open In");
	}

	public void OpenOut()
	{
		Animator.Play("Door Open Out");
	}
}
