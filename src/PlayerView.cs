/*
 * Holds the menu-view camera, audio listener and menu music, and exposes the required
 * PlayerMoveAnimator. The animator is cached in Awake so GetMover already works when other objects
 * run Start.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayerMoveAnimator))]
public class PlayerView : MonoBehaviour 
{
	public Camera Camera;
	public AudioListener audioListener;
	public GameBGMusic menuMusic;

	private PlayerMoveAnimator playerMoveAnimator;

	private void Awake()
	{
		playerMoveAnimator = GetComponent<PlayerMoveAnimator>();
	}

	void Start() 
	{
		if (Camera == null ||  
		    audioListener == null || 
		    menuMusic == null)
		{
			throw new Exception("PlayerView: not all initialize!");
		}
	}
	
	void Update () 
	{
	}

	public PlayerMoveAnimator GetMover()
	{
		return playerMoveAnimator;
	}
}
