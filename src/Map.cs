/*
 * Holds one map's ordered enemy stacks and the index of the current one; Awake spawns the map
 * geometry from mapPrefab as a child. RunCurrentStack applies map-specific door changes and runs
 * the current stack. MoveNext advances the index and asks GameLogic to move the player there, or
 * to finish with a win once past the last stack. EnemyStack calls MoveNext when its enemies die,
 * and GameLogic calls RunCurrentStack when the player arrives.
 */
using System;
using UnityEngine;

public class Map : MonoBehaviour
{
	public enum Type
	{
		Map1,
		Map2,
		Map3,
		Map4
	}

	public Type type = Type.Map1;
	public EnemyStack[] EnemyStacks = new EnemyStack[0];
	public GameObject mapPrefab;
	public GameLogic GameLogic;

	private int _currentStackIndx;

	void Awake()
	{
		if (mapPrefab == null)
		{
			throw new Exception("Map: not all initialize!");
		}
		var newMap = (GameObject)Instantiate(mapPrefab);
		newMap.transform.parent = transform;
	}

	void Start()
	{
		if (GameLogic == null)
		{
			throw new Exception("Map: not all initialize!");
		}
	}
	
	void Update()
	{
		
	}

	public void RunCurrentStack()
	{
		// An out-of-range index ends the level as a win; an empty EnemyStacks array wins at once.
		if (_currentStackIndx >= 0 && _currentStackIndx < EnemyStacks.Length)
		{
			RunSpecialLogic(type, _currentStackIndx);
			EnemyStacks[_currentStackIndx].Run();
		}
		else
		{
			GameLogic.FinishWin();
		}
	}

	public void MoveNext()
	{
		_currentStackIndx++;
		if (_currentStackIndx < EnemyStacks.Length)
		{
			GameLogic.MovePlayerTo(type, _currentStackIndx);
		}
		else
		{
			GameLogic.FinishWin();
		}
	}

	/// <summary>
	/// Map3 has no case, so its stacks start with no door changes.
	/// </summary>
	void RunSpecialLogic(Type type, int curStackIndx)
	{
		switch (type)
		{
			case Type.Map1:
				Map1Special(curStackIndx);
				break;
			case Type.Map2:
				Map2Special(curStackIndx);
				break;
			case Type.Map4:
				Map4Special(curStackIndx);
				break;
		}
	}

	/// <summary>
	/// Every Door in the scene opens inward when stack index 3 starts, and closes again at index 4.
	/// </summary>
	void Map1Special(int curStackIndx)
	{
		switch (curStackIndx)
		{
			case 3:
				Door[] doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.OpenIn();
				}
				break;
			case 4:
				doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.Close();
				}
				break;
		}
	}

	void Map2Special(int curStackIndx)
	{
		switch (curStackIndx)
		{
			case 3:
				Door[] doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.OpenIn();
				}
				break;
			case 4:
				doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.Close();
				}
				break;
		}
	}

	/// <summary>
	/// Every Door in the scene opens inward at index 4, closes at 5, opens outward at 7 and closes
	/// at 8.
	/// </summary>
	void Map4Special(int curStackIndx)
	{
		switch (curStackIndx)
		{
			case 4:
				Door[] doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.OpenIn();
				}
				break;
			case 5:
				doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.Close();
				}
				break;
			case 7:
				doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.OpenOut();
				}
				break;
			case 8:
				doors = FindObjectsOfType<Door>();
				foreach (var door in doors)
				{
					door.Close();
				}
				break;
		}
	}
}
