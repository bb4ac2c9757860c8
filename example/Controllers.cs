// The host's animator controllers: every state that the scripts play or test, its length, next state, trigger and animation events.
using UnityEngine;

public static class Controllers
{
	/// <summary>
	/// Shared length in seconds of every player move state below.
	/// </summary>
	public const float MoveTime = 1.5f;

	/// <summary>
	/// Door states are given by name only, with no length, next state or trigger.
	/// </summary>
	public static readonly RuntimeAnimatorController Door = new RuntimeAnimatorController()
		.State("Door Idle")
		.State("Door Open In")
		.State("Door Open Out");

	/// <summary>
	/// A method rather than a field, so every caller gets its own controller.
	/// </summary>
	public static RuntimeAnimatorController PlayerMove()
	{
		var c = new RuntimeAnimatorController()
			.State("PlayerMainIdle")
			.State("PlayerMainToExit", MoveTime, "PlayerExitIdle")
			.State("PlayerExitIdle")
			.State("PlayerMainToShop", MoveTime, "PlayerShopIdle")
			.State("PlayerMainFromShop", MoveTime, "PlayerMainIdle")
			.State("PlayerShopIdle")
			.State("PlayerShopToIdle", MoveTime, "PlayerShopIdle")
			.State("PlayerShopToMain", MoveTime, "PlayerMainIdle")
			.State("PlayerShopToBuyReal", MoveTime, "PlayerBuyRealIdle")
			.State("PlayerBuyRealIdle")
			.State("PlayerShopFromBuyReal", MoveTime, "PlayerShopIdle")
			.State("PlayerShopToPlay", MoveTime, "PlayerGamePreIdle")
			.State("PlayerGamePreIdle")
			.State("PlayerGameIdle")
			.State("PlayerGameExit")
			.State("PlayerGameToIdle", MoveTime, "PlayerGameIdle");
		// For each map type: eight move states named with S1 to S8 (stack runs 1 to 8) and one
		// ToNext state. For example, the third stack of a map gives "PlayerGameMoveTo " + map + "
		// S3".
		foreach (Map.Type map in System.Enum.GetValues(typeof(Map.Type)))
		{
			for (int stack = 1; stack < 9; stack++)
			{
				// Each move returns to PlayerGameIdle after 1.5 s, while ToNext goes on to
				// PlayerGameExit instead.
				c.State("PlayerGameMoveTo " + map + " S" + stack, MoveTime, "PlayerGameIdle");
			}
			c.State("PlayerGameToNext " + map, MoveTime, "PlayerGameExit");
		}
		return c;
	}

	/// <summary>
	/// The shot and reload chains are entered through their Start states, each named with its
	/// trigger, such as IsSingleShot. Triple_Shot fires TimeLine_OnHitFinish at 0, 0.15 and 0.3 s,
	/// one event per shot. A full reload takes 0.3 + 1.2 = 1.5 s: the clip comes out at 0.1 s, goes
	/// in at 0.4 s of Reload, and the bolt goes in at 0.9 s.
	/// </summary>
	public static readonly RuntimeAnimatorController Weapon = new RuntimeAnimatorController()
		.State("Idle")
		.State("Show", 0.3f, "Idle")
		.State("Single_Shot Start", 0.1f, "Single_Shot", "IsSingleShot")
		.State("Single_Shot", 0.25f, "Idle", null, (0f, "TimeLine_OnHitFinish"))
		.State("Triple_Shot Start", 0.1f, "Triple_Shot", "IsTripleShot")
		.State("Triple_Shot", 0.45f, "Idle", null, (0f, "TimeLine_OnHitFinish"), (0.15f, "TimeLine_OnHitFinish"), (0.3f, "TimeLine_OnHitFinish"))
		.State("Multiple_Shot Start", 0.1f, "Multiple_Shot", "IsMultipleShot")
		.State("Multiple_Shot", 0.6f, "Idle", null, (0f, "TimeLine_OnHitFinish"), (0.15f, "TimeLine_OnHitFinish"), (0.3f, "TimeLine_OnHitFinish"), (0.45f, "TimeLine_OnHitFinish"))
		.State("Reload Start", 0.3f, "Reload", "IsReload", (0.1f, "Timeline_ReloadClipOut"))
		.State("Reload", 1.2f, "Idle", null, (0.4f, "Timeline_ReloadClipIn"), (0.9f, "Timeline_ReloadBoltIn"))
		.State("Hide", 0.3f, "Hidden", "IsHide")
		.State("Hidden");

	/// <summary>
	/// Attack lasts 0.9 s, with Timeline_Attack at 0.2 s and TimeLine_OnAttackFinish at 0.5 s. Both
	/// death states end in Dead after 1.5 s.
	/// </summary>
	public static readonly RuntimeAnimatorController Zombie = new RuntimeAnimatorController()
		.State("Idle")
		.State("Walk-Slow")
		.State("Walk-Normal")
		.State("Attack", 0.9f, "Idle", null, (0.2f, "Timeline_Attack"), (0.5f, "TimeLine_OnAttackFinish"))
		.State("Damage", 0.5f, "Idle", null, (0f, "Timeline_Hit"), (0.4f, "TimeLine_OnDamageFinish"))
		.State("Death-FallBack", 1.5f, "Dead", null, (0f, "Timeline_Death"))
		.State("Death-Forward", 1.5f, "Dead", null, (0f, "Timeline_Death"))
		.State("Dead");
}
