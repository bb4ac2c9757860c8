/*
 * Shows one weapon's shop card. It re-reads PlayerData and Leveling every frame to toggle the
 * locked, unlocked and equipped markers and to fill in the level, costs and stats.
 */
using UnityEngine;
using System;

public class WeaponBox : MonoBehaviour
{
	public Weapon.Type type;

	public GameObject locked;
	public GameObject unlocked;
	public GameObject current;

	public UILabel unlockCost;
	public UILabel currentCost;

	public UILabel currentLevel;

	public UILabel rate;
	public UILabel ammo;
	public UILabel reload;

	// Use this for initialization
	void Start ()
	{
		if(locked == null ||
			unlocked == null ||
			current == null ||
			unlockCost == null ||
			currentCost == null ||
			currentLevel == null ||
			rate == null ||
			ammo == null ||
			reload == null)
		{
			throw new Exception("WeaponBox: not all initialize!");
		}
	}

	void Update ()
	{
		Check();

		int wlevel = PlayerData.GetWeaponLevel(type);
		// The label shows the stored level plus one; for example, level 0 shows as 1.
		currentLevel.text = (wlevel+1).ToString();

		Weapon.Info wInfo = Leveling.GetWeaponInfo(type, wlevel);

		currentCost.text = wInfo.upgradeCost.ToString();
		unlockCost.text = wInfo.unlockCost.ToString();
		// The "#.#" format keeps one optional decimal: 69 shows as 69 and 1.1 as 1.1, while zero
		// shows as empty text.
		rate.text = wInfo.damage.ToString("#.#");
		ammo.text = wInfo.bulletsMax.ToString("#.#");
		reload.text = wInfo.reloadSpeed.ToString("#.#");
	}

	void Check()
	{
		bool unlock = PlayerData.GetIsWeaponUnlock(type);

		locked.gameObject.SetActive(!unlock);
		unlocked.gameObject.SetActive(unlock);

		Weapon.Type curWeapon = PlayerData.GetCurrentWeaponType();
		current.gameObject.SetActive(curWeapon == type);
	}
}
