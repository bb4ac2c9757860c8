/*
 * Computes stats for weapons, enemies, enemy stacks, the player, game rewards and items from a
 * type and a level. Each value follows the same linear rule, start + start * rate * level, so rate
 * is the fraction of the base added per level, and int fields truncate the result. Weapon and
 * enemy types pick their starting values in a switch before the shared formula runs.
 */
using System;
using UnityEngine;

public class Leveling
{
	// Set this:
	public static Weapon.Info GetWeaponInfo(Weapon.Type type, int level)
	{
		Weapon.Info info = new Weapon.Info();

		// Weapon constants
		float damageUpPerLevel = 0.05f;
		float damageStart = 60;

		float ammoUpPerLevel = 0.02f;
		float ammoStart = 48;

		// Cost grows fastest, at 55% of the base per level, so each upgrade costs more than the
		// last.
		float costUpPerLevel = 0.55f;
		float costStart = 100;

		float reloadSpeedUpPerLevel = 0.025f;
		float reloadSpeedStart= 1.0f;

		// A type with no case keeps the default constants declared above, such as damage 60 and 48
		// ammo.
		switch(type)
		{
		case Weapon.Type.Stuff:
			info.unlockCost = 0;
			costStart = 80;
			info.range = 4.0f;
			// Stuff has no bullets per shot and a one-round clip, and its range of 4 is the only
			// range set here.
			info.bulletsInShot = 0;
			info.clipMax = 1;
			info.type = Weapon.Info.ShotType.Single;
			damageStart = 50;
			break;

		case Weapon.Type.M9:
			info.unlockCost = 0;
			costStart = 100;
			info.clipMax = 12;
			ammoStart = 48;
			info.type = Weapon.Info.ShotType.Single;
			damageStart = 60;
			reloadSpeedStart = 1.0f;
			break;
			
		case Weapon.Type.MP5:
			info.unlockCost = 1500;
			costStart = 150;
			info.clipMax = 15;
			ammoStart = 60;
			info.type = Weapon.Info.ShotType.Tripple;
			damageStart = 50;
			reloadSpeedStart = 1.1f;
			break;

		case Weapon.Type.M16:
			info.unlockCost = 5000;
			costStart = 500;
			info.clipMax = 30;
			ammoStart = 30;
			info.type = Weapon.Info.ShotType.Single;
			damageStart = 200;
			reloadSpeedStart = 1.0f;
			break;
			
		case Weapon.Type.AK47:
			info.unlockCost = 15000;
			costStart = 900;
			info.clipMax = 30;
			ammoStart = 60;
			info.type = Weapon.Info.ShotType.Tripple;
			damageStart = 200;
			reloadSpeedStart = 1.1f;
			break;
			
		case Weapon.Type.MK11:
			info.unlockCost = 50000;
			costStart = 1500;
			info.clipMax = 45;
			ammoStart = 45;
			info.type = Weapon.Info.ShotType.Single;
			damageStart = 500;
			reloadSpeedStart = 1.1f;
			break;
		}

		// For an M9 at level 3: damage is 60 + 60*0.05*3 = 69, bulletsMax is (int)(48 + 2.88) =
		// 50, upgradeCost is 100 + 165 = 265, and reloadSpeed is 1.075.
		info.damage = damageStart + damageStart * damageUpPerLevel * level;
		info.bulletsMax = (int)(ammoStart + ammoStart * ammoUpPerLevel * level);
		info.upgradeCost = (int)(costStart + costStart * costUpPerLevel * level);
		info.reloadSpeed = reloadSpeedStart + reloadSpeedStart * reloadSpeedUpPerLevel * level;

		// Stuff ignores ammo and reload scaling; both are forced to 1 after the shared formula, so
		// this block must stay after it.
		if(type == Weapon.Type.Stuff)
		{
			info.bulletsMax = 1;
			info.reloadSpeed = 1;
		}

		return info;
	}
	
	// Set this:
	public static Enemy.Info GetEnemyInfo(ZombieController.Type type, int level)
	{
		Enemy.Info info = new Enemy.Info();
		
		// Enemy constants
		float hpUpPerLevel = 0.1f;
		float hpStart = 100;
		
		float damageUpPerLevel = 0.05f;
		float damageStart = 5;

		// Only hpStart and damageStart vary per type. For example, Boss1 at level 4 gets 405 +
		// 405*0.1*4 = 567 hp and 10 + 2 = 12 damage.
		switch(type)
		{
		case ZombieController.Type.Civil:
			// Civil
			hpStart = 100;
			damageStart = 5;
			break;

		case ZombieController.Type.Civil_Armed:
			// Civil Armed
			hpStart = 100;
			damageStart = 6;
			break;

		case ZombieController.Type.Civil_Fat:
			// Civil Fat
			hpStart = 120;
			damageStart = 5;
			break;

		case ZombieController.Type.Civil_Fat_Armed:
			// Civil Fat Armed
			hpStart = 120;
			damageStart = 6;
			break;

		case ZombieController.Type.Military:
			// Military
			hpStart = 105;
			damageStart = 5.5f;
			break;

		case ZombieController.Type.Military_Armed:
			// Military Armed
			hpStart = 105;
			damageStart = 6.5f;
			break;

		case ZombieController.Type.Military_Fat:
			// Military Fat
			hpStart = 125;
			damageStart = 5;
			break;

		case ZombieController.Type.Military_Fat_Armed:
			// Military Fat Armed
			hpStart = 125;
			damageStart = 6;
			break;

		case ZombieController.Type.Military_Heavy:
			// Military Heavy
			hpStart = 130;
			damageStart = 5;
			break;

		case ZombieController.Type.Military_Heavy_Armed:
			// Military Heavy Armed
			hpStart = 130;
			damageStart = 6;
			break;

		case ZombieController.Type.Military_Medium:
			// Military Medium
			hpStart = 110;
			damageStart = 5.5f;
			break;

		case ZombieController.Type.Military_Medium_Armed:
			// Military Medium Armed
			hpStart = 110;
			damageStart = 6.5f;
			break;

		case ZombieController.Type.Staff:
			// Staff
			hpStart = 95;
			damageStart = 5;
			break;

		case ZombieController.Type.Staff_Armed:
			// Staff Armed
			hpStart = 95;
			damageStart = 6;
			break;

		case ZombieController.Type.Staff_Fat:
			// Staff Fat
			hpStart = 115;
			damageStart = 5;
			break;

		case ZombieController.Type.Staff_Fat_Armed:
			// Staff Fat Armed
			hpStart = 115;
			damageStart = 6;
			break;

		case ZombieController.Type.Boss1:
			// Boss 1
			hpStart = 405;
			damageStart = 10;
			break;

		case ZombieController.Type.Boss2:
			// Boss 2
			hpStart = 400;
			damageStart = 10;
			break;

		case ZombieController.Type.Boss3:
			// Boss 3
			hpStart = 405;
			damageStart = 10.5f;
			break;
		}

		info.hp = hpStart + hpStart * hpUpPerLevel * level;
		info.damage = damageStart + damageStart * damageUpPerLevel * level;

		return info;
	}

	// Set this:
	public static EnemyStack.Info GetEnemyStackInfo(int level)
	{
		EnemyStack.Info info = new EnemyStack.Info();

		// Stack constants
		const float maxCountUpPerLevel = 0.015f;
		const float maxCountStart = 20;

		// Grows by 1.5% of the base per level; for example, level 10 gives 20 + 20*0.015*10 = 23.
		info.enemyCountPercent = maxCountStart + maxCountStart * maxCountUpPerLevel * level;

		return info;
	}

	// Set this:
	public static Player.Info GetPlayerInfo(int level)
	{
		Player.Info info = new Player.Info();

		// Player constants
		const float hpUpPerLevel = 0.5f;
		const float hpStart = 100;

		// Each level adds half the base, so level 2 gives 100 + 100*0.5*2 = 200 hp.
		info.hp = hpStart + hpStart * hpUpPerLevel * level;

		return info;
	}

	// Set this:
	public static GameLogic.Info GetGameInfo(int level)
	{
		GameLogic.Info info = new GameLogic.Info();
	
		// GameLogic constants
		const float bountyUpPerLevel = 0.3f;
		const float bountyStart = 100;
		
		const float bonusUpPerLevel = 0.35f;
		const float bonusStart = 10;

		// The casts truncate; for example, level 1 gives a bounty of 100 + 30 = 130 and a bonus of
		// (int)(10 + 3.5) = 13.
		info.bounty = (int)(bountyStart + bountyStart * bountyUpPerLevel * level);
		info.bonus = (int)(bonusStart + bonusStart * bonusUpPerLevel * level);

		return info;
	}

	// Set this:
	public static MoneyItem.Info GetMoneyItemInfo(int level)
	{
		MoneyItem.Info info = new MoneyItem.Info();

		// MoneyItem constants
		const float valueUpPerLevel = 0.15f;
		const int valueStart = 5;

		// Level 3 gives (int)(5 + 2.25) = 7 money, dropping the fraction.
		info.money = (int)(valueStart + valueStart * valueUpPerLevel * level);

		return info;
	}

	// Set this:
	public static HPItem.Info GetHPItemInfo(int level)
	{
		HPItem.Info info = new HPItem.Info();
		
		// HPItem constants
		const float valueUpPerLevel = 0.05f;
		const int valueStart = 10;
		
		// This stays a float, so level 4 gives 10 + 10*0.05*4 = 12 hp without truncation.
		info.hp = valueStart + valueStart * valueUpPerLevel * level;
		
		return info;
	}
}
