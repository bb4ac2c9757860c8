/*
 * Plays named player animation states on the attached Animator and raises a matching completion
 * event when each tracked one finishes. Each tracked Play method sets a pair of flags and calls
 * animator.Play; Update then polls layer 0 every frame, first waiting until the requested state is
 * seen as current, then calling the matching Timeline_ method once it no longer is. That method
 * clears the pair and invokes the event. Because all tracked states share layer 0, starting one
 * while another is flagged makes the earlier state stop being current, so the earlier one is
 * reported complete on a later frame.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerMoveAnimator : MonoBehaviour
{
	/// <summary>
	/// For each animation, the plain flag means it was requested and is being watched, and the "In"
	/// flag means its state has been seen current at least once, so the frames before the Animator
	/// switches states are not mistaken for completion.
	/// </summary>
	bool _isMainToExit;
	bool _isMainToExitIn;
	bool _isMainToShop;
	bool _isMainToShopIn;
	bool _isMainFromShop;
	bool _isMainFromShopIn;

	bool _isShopToIdle;
	bool _isShopToIdleIn;
	bool _isShopToMain;
	bool _isShopToMainIn;
	bool _isShopToBuyReal;
	bool _isShopToBuyRealIn;
	bool _isShopFromBuyReal;
	bool _isShopFromBuyRealIn;
	bool _isShopToPlay;
	bool _isShopToPlayIn;

	bool _isGameToIdle;
	bool _isGameToIdleIn;
	bool _isGameMoveTo;
	bool _isGameMoveToIn;
	bool _isGameToExit;
	bool _isGameToExitIn;

	/// <summary>
	/// Stored by MoveTo and PlayGameToNext so Update can rebuild the exact state name it polls for.
	/// </summary>
	Map.Type _moveToMapType;
	int _moveToMapStack;
	Map.Type _toNextMapType;

	/// <summary>
	/// Set in Awake; RequireComponent ensures an Animator exists on the same GameObject.
	/// </summary>
	Animator animator;

	/// <summary>
	/// Raised with no arguments, once per tracked run, from the matching Timeline_ method.
	/// </summary>
	public event System.Action OnMainToExitComplete;
	public event System.Action OnMainToShopComplete;
	public event System.Action OnMainFromShopComplete;

	public event System.Action OnShopToIdleComplete;
	public event System.Action OnShopToMainComplete;
	public event System.Action OnShopToBuyRealComplete;
	public event System.Action OnShopFromBuyRealComplete;
	public event System.Action OnShopToPlayComplete;

	public event System.Action OnGameToIdleComplete;
	public event System.Action OnGameMoveToComplete;
	public event System.Action OnGameToExitComplete;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	void Start()
	{
	}

	/// <summary>
	/// Trace for one block: PlayMainToExit runs on frame 0, the state is seen current on a later
	/// frame and the In flag turns on, and on the first frame after that where the state is no
	/// longer current, the completion fires. If the state is never seen current, the request flag
	/// stays set and the event never fires.
	/// </summary>
	void Update()
	{
		if (_isMainToExit)
		{
			// Only layer 0 is checked, and the reported current state can lag the Play call, which
			// is why a not-playing result alone is not treated as finished.
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerMainToExit");

			if (_isMainToExitIn == false && isPlaying == true)
			{
				_isMainToExitIn = true;
			}

			// Completion is the change from seen to not seen, so a looping clip or a state with no
			// exit keeps this from firing until something else replaces it.
			if (_isMainToExitIn == true && isPlaying == false)
			{
				Timeline_MainToExitComplete();
			}
		}

		if (_isMainToShop)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerMainToShop");

			if (_isMainToShopIn == false && isPlaying == true)
			{
				_isMainToShopIn = true;
			}

			if (_isMainToShopIn == true && isPlaying == false)
			{
				Timeline_MainToShopComplete();
			}
		}

		if (_isMainFromShop)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerMainFromShop");

			if (_isMainFromShopIn == false && isPlaying == true)
			{
				_isMainFromShopIn = true;
			}

			if (_isMainFromShopIn == true && isPlaying == false)
			{
				Timeline_MainFromShopComplete();
			}
		}

		if (_isShopToIdle)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerShopToIdle");

			if (_isShopToIdleIn == false && isPlaying == true)
			{
				_isShopToIdleIn = true;
			}

			if (_isShopToIdleIn == true && isPlaying == false)
			{
				Timeline_ShopToIdleComplete();
			}
		}

		if (_isShopToMain)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerShopToMain");

			if (_isShopToMainIn == false && isPlaying == true)
			{
				_isShopToMainIn = true;
			}

			if (_isShopToMainIn == true && isPlaying == false)
			{
				Timeline_ShopToMainComplete();
			}
		}


		if (_isShopToBuyReal)
        {
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerShopToBuyReal");

			if (_isShopToBuyRealIn == false && isPlaying == true)
			{
				_isShopToBuyRealIn = true;
			}

			if (_isShopToBuyRealIn == true && isPlaying == false)
			{
				Timeline_ShopToBuyRealComplete();
			}
		}

		if (_isShopFromBuyReal)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerShopFromBuyReal");

			if (_isShopFromBuyRealIn == false && isPlaying == true)
			{
				_isShopFromBuyRealIn = true;
			}

			if (_isShopFromBuyRealIn == true && isPlaying == false)
			{
				Timeline_ShopFromBuyRealComplete();
			}
		}

		if (_isShopToPlay)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerShopToPlay");

			if (_isShopToPlayIn == false && isPlaying == true)
			{
				_isShopToPlayIn = true;
			}

			if (_isShopToPlayIn == true && isPlaying == false)
			{
				Timeline_ShopToPlayComplete();
			}
		}

		if (_isGameToIdle)
		{
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerGameToIdle");

			if (_isGameToIdleIn == false && isPlaying == true)
			{
				_isGameToIdleIn = true;
			}

			if (_isGameToIdleIn == true && isPlaying == false)
			{
				Timeline_GameToIdleComplete();
			}
		}

		if (_isGameMoveTo)
		{
			// This string must match the one MoveTo passed to Play; it is rebuilt from the stored
			// type and stack on every frame.
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerGameMoveTo " + _moveToMapType + " S" + _moveToMapStack);

			if (_isGameMoveToIn == false && isPlaying == true)
			{
				_isGameMoveToIn = true;
			}

			if (_isGameMoveToIn == true && isPlaying == false)
			{
				Timeline_GameMoveToComplete();
			}
		}

		if (_isGameToExit)
		{
			// The polled state is the one started by PlayGameToNext, even though the flags and
			// event use the GameToExit name.
			var isPlaying = animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerGameToNext " + _toNextMapType);

			if (_isGameToExitIn == false && isPlaying == true)
			{
				_isGameToExitIn = true;
			}

			if (_isGameToExitIn == true && isPlaying == false)
			{
				Timeline_GameToExitComplete();
			}
		}
	}


	/// <summary>
	/// Clearing the In flag lets a repeat call restart tracking, so a still-current run is not
	/// reported as finished early.
	/// </summary>
	public void PlayMainToExit()
	{
		_isMainToExit = true;
		_isMainToExitIn = false;

		animator.Play("PlayerMainToExit");
	}
	/// <summary>
	/// The flags are cleared before the event is raised, so a handler that starts the same
	/// animation again begins fresh tracking that this method does not wipe out.
	/// </summary>
	void Timeline_MainToExitComplete()
	{
		_isMainToExit = false;
		_isMainToExitIn = false;

		if (OnMainToExitComplete != null) OnMainToExitComplete();
	}

	public void PlayMainToShop()
    {
		_isMainToShop = true;
		_isMainToShopIn = false;

		animator.Play("PlayerMainToShop");
	}
	void Timeline_MainToShopComplete()
	{
		_isMainToShop = false;
		_isMainToShopIn = false;

		if (OnMainToShopComplete != null) OnMainToShopComplete();
	}

	public void PlayMainFromShop()
	{
		_isMainFromShop = true;
		_isMainFromShopIn = false;

		animator.Play("PlayerMainFromShop");
	}
	void Timeline_MainFromShopComplete()
	{
		_isMainFromShop = false;
		_isMainFromShopIn = false;

		if (OnMainFromShopComplete != null) OnMainFromShopComplete();
	}



	public void PlayShopToIdle()
    {
		_isShopToIdle = true;
		_isShopToIdleIn = false;

		animator.Play("PlayerShopToIdle");
	}
	void Timeline_ShopToIdleComplete()
	{
		_isShopToIdle = false;
		_isShopToIdleIn = false;

		if (OnShopToIdleComplete != null) OnShopToIdleComplete();
	}

	public void PlayShopToMain()
	{
		_isShopToMain = true;
		_isShopToMainIn = false;

		animator.Play("PlayerShopToMain");
	}
	void Timeline_ShopToMainComplete()
	{
		_isShopToMain = false;
		_isShopToMainIn = false;

		if (OnShopToMainComplete != null) OnShopToMainComplete();
	}

	public void PlayShopToBuyReal()
	{
		_isShopToBuyReal = true;
		_isShopToBuyRealIn = false;

		animator.Play("PlayerShopToBuyReal");
	}
	void Timeline_ShopToBuyRealComplete()
	{
		_isShopToBuyReal = false;
		_isShopToBuyRealIn = false;

		if (OnShopToBuyRealComplete != null) OnShopToBuyRealComplete();
	}

	public void PlayShopFromBuyReal()
	{
		_isShopFromBuyReal = true;
		_isShopFromBuyRealIn = false;

		animator.Play("PlayerShopFromBuyReal");
	}
	void Timeline_ShopFromBuyRealComplete()
	{
		_isShopFromBuyReal = false;
		_isShopFromBuyRealIn = false;

		if (OnShopFromBuyRealComplete != null) OnShopFromBuyRealComplete();
	}

	public void PlayShopToPlay()
	{
		_isShopToPlay = true;
		_isShopToPlayIn = false;

		animator.Play("PlayerShopToPlay");
	}
	void Timeline_ShopToPlayComplete()
	{
		_isShopToPlay = false;
		_isShopToPlayIn = false;

		if (OnShopToPlayComplete != null) OnShopToPlayComplete();
	}



	public void PlayGameToIdle()
    {
		_isGameToIdle = true;
		_isGameToIdleIn = false;

		animator.Play("PlayerGameToIdle");
	}
	void Timeline_GameToIdleComplete()
	{
		_isGameToIdle = false;
		_isGameToIdleIn = false;

		if (OnGameToIdleComplete != null) OnGameToIdleComplete();
	}

	/// <summary>
	/// The state name is built from the enum's name and the stack. For example, stack 3 gives
	/// "PlayerGameMoveTo " + type + " S3". If no state has that name, the tracked flag stays set
	/// and OnGameMoveToComplete never fires.
	/// </summary>
	public void MoveTo(Map.Type type, int currentStack)
    {
		_isGameMoveTo = true;
		_isGameMoveToIn = false;
		_moveToMapType = type;
		_moveToMapStack = currentStack;

		animator.Play("PlayerGameMoveTo " + type + " S" + currentStack);
	}
	void Timeline_GameMoveToComplete()
	{
		_isGameMoveTo = false;
		_isGameMoveToIn = false;

		if (OnGameMoveToComplete != null) OnGameMoveToComplete();
	}

	/// <summary>
	/// These plays are not tracked: they set no flags and raise no event, but they do replace
	/// whatever tracked state was current, which then completes on a later frame.
	/// </summary>
	public void PlayGamePreIdle()
    {
		animator.Play("PlayerGamePreIdle");
	}

	public void PlayGameIdle()
	{
		animator.Play("PlayerGameIdle");
	}

	public void PlayGameExit()
    {
		animator.Play("PlayerGameExit");
	}

	/// <summary>
	/// The completion of this animation is reported through OnGameToExitComplete, and the type is
	/// kept so Update can poll "PlayerGameToNext " + type.
	/// </summary>
	public void PlayGameToNext(Map.Type type)
    {
		_isGameToExit = true;
		_isGameToExitIn = false;
		_toNextMapType = type;

		animator.Play("PlayerGameToNext " + type);
	}
	void Timeline_GameToExitComplete()
	{
		_isGameToExit = false;
		_isGameToExitIn = false;

		if (OnGameToExitComplete != null) OnGameToExitComplete();
	}


}
