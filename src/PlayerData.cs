/*
 * Static accessors over PlayerPrefs that hold the player's settings, money, progress, weapon
 * levels and unlocks, and daily streak counters, plus a few in-memory counters for the current
 * session. Every setter calls PlayerPrefs.Save right away, so each change is on disk before the
 * call returns. Booleans are stored as integers, 1 for true and 0 for false. Enum values are
 * stored by name, and per-weapon keys add that name as a suffix.
 */
using UnityEngine;
using System;


public class PlayerData
{
	/// <summary>
	/// These static counters live only in memory, are never written to PlayerPrefs, and reset when
	/// the app restarts.
	/// </summary>
	public static int showResultCount = 0;
	public static int killedEnemyCount = 0;
	public static int enemyCount = 0;
	public static int moneyBonus = 0;

	public static bool inMain = true;

	
	public static string GetCurrentScene()
	{
		return PlayerPrefs.GetString("CurrentScene", "Main");
	}
	
	public static void SetCurrentScene(string scene)
	{
		PlayerPrefs.SetString("CurrentScene", scene);	
		PlayerPrefs.Save();
	}
		
	public static bool GetIsVote()
	{
		return PlayerPrefs.GetInt("IsVote", 0) == 1;
	}
	
	public static void SetIsVote(bool isVote)
	{
		PlayerPrefs.SetInt("IsVote", isVote == true ? 1 : 0);	
		PlayerPrefs.Save();
	}
    	
	public static bool GetIsSound()
	{
		// Sound defaults to 1, so a fresh install starts with sound on, while the other flags
		// default to off.
		return PlayerPrefs.GetInt("IsSound", 1) == 1;
	}
	
	public static void SetIsSound(bool isSound)
	{
		PlayerPrefs.SetInt("IsSound", isSound == true ? 1 : 0);	
		PlayerPrefs.Save();
	}
	
	public static bool GetIsJoystick()
	{
		return PlayerPrefs.GetInt("IsJoystick", 0) == 1;
	}
	
	public static void SetIsJoystick(bool isJoystick)
	{
		PlayerPrefs.SetInt("IsJoystick", isJoystick == true ? 1 : 0);	
		PlayerPrefs.Save();		
	}
    	
	public static int GetCurrentMoney()
	{
		return PlayerPrefs.GetInt("CurrentMoney", 0);
	}
	
	public static void SetCurrentMoney(int money)
	{
		PlayerPrefs.SetInt("CurrentMoney", money);
		PlayerPrefs.Save();
	}
    	
	public static int GetCurrentStage()
	{
		return PlayerPrefs.GetInt("CurrentStage", 0);
	}
	
	public static void SetCurrentStage(int stage)
	{
		PlayerPrefs.SetInt("CurrentStage", stage);
		PlayerPrefs.Save();
	}
    	
	public static int GetPlayerLevel()
	{
		return PlayerPrefs.GetInt("PlayerLevel", 0);
	}
	
	public static void SetPlayerLevel(int level)
	{
		PlayerPrefs.SetInt("PlayerLevel", level);
		PlayerPrefs.Save();
	}
	
    	
	public static int GetWeaponLevel(Weapon.Type type)
	{
		// The key is built from the enum member's name, for example "WeaponLevel_AK47", so
		// renaming a member loses its saved level.
		return PlayerPrefs.GetInt("WeaponLevel_" + type.ToString(), 0);
	}
	
	public static void SetWeaponLevel(Weapon.Type type, int level)
	{
		PlayerPrefs.SetInt("WeaponLevel_" + type.ToString(), level);
		PlayerPrefs.Save();
	}
	
	public static bool GetIsWeaponUnlock(Weapon.Type type)
	{
		return PlayerPrefs.GetInt("IsWeaponUnlock_" + type.ToString(), 0) == 1;
	}
	
	public static void SetIsWeaponUnlock(Weapon.Type type, bool isUnlock)
	{
		PlayerPrefs.SetInt("IsWeaponUnlock_" + type.ToString(), isUnlock == true ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static Weapon.Type GetCurrentWeaponType()
	{
		Weapon.Type type = Weapon.Type.M9;
		// When the key was never set, GetString returns an empty string and Enum.Parse throws; the
		// catch then keeps the M9 default. A stored name that no longer matches a member also
		// falls back to M9.
		try
		{
			string typeString = PlayerPrefs.GetString("CurrentWeaponType");
			type = (Weapon.Type)Enum.Parse(typeof(Weapon.Type), typeString);			
		}
		catch(Exception){}
		return type;
	}
	
	public static void SetCurrentWeaponType(Weapon.Type type)
	{
		PlayerPrefs.SetString("CurrentWeaponType", type.ToString());
		PlayerPrefs.Save();		
	}
	
	public static Map.Type GetCurrentMapType()
	{
		Map.Type type = Map.Type.Map1;
		try
		{
			string typeString = PlayerPrefs.GetString("CurrentMapType");
			type = (Map.Type)Enum.Parse(typeof(Map.Type), typeString);			
		}
		catch(Exception){}
		return type;
	}
	
	public static void SetCurrentMapType(Map.Type type)
	{
		PlayerPrefs.SetString("CurrentMapType", type.ToString());
		PlayerPrefs.Save();		
	}	
	
	public static string GetLastRunGameTime()
	{
		// When the key has never been set, the current local time is returned, formatted in the
		// current culture.
		return PlayerPrefs.GetString("LastRunGameTime", DateTime.Now.ToString());
	}
	
	public static void SetLastRunGameTime(string val)
	{
		PlayerPrefs.SetString("LastRunGameTime", val);
		PlayerPrefs.Save();		
	}
	
	public static int GetDaysInARow()
	{
		return PlayerPrefs.GetInt("DaysInARow", 0);	
	}
	
	public static void SetDaysInARow(int val)
	{
		PlayerPrefs.SetInt("DaysInARow", val);	
		PlayerPrefs.Save();	
	}	
	
	
	
	public static int GetUnbreakableInARow()
	{
		return PlayerPrefs.GetInt("UnbreakableInARow", 0);	
	}
	
	public static void SetUnbreakableInARow(int val)
	{
		PlayerPrefs.SetInt("UnbreakableInARow", val);	
		PlayerPrefs.Save();	
	}
}
