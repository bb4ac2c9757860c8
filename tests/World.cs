// Test fixture: each test starts the program anew, from fresh prefs unless it keeps them, and drives it as the host does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Environment.ProcessId + ".txt");

	/// <summary>A new start of the program: the engine, the game's services and its session counters are new.</summary>
	public static void Fresh(bool keepPrefs = false)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		if (!keepPrefs)
		{
			File.Delete(prefs);
		}
		Engine.Reset();
		foreach (var type in new[] { typeof(GoogleAdMobController), typeof(SocialController), typeof(UnibillController), typeof(GoogleAnalyticsController) })
		{
			type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		PlayerData.showResultCount = PlayerData.killedEnemyCount = PlayerData.enemyCount = PlayerData.moneyBonus = 0;
		PlayerData.inMain = true;
	}

	/// <summary>Starts the host from fresh prefs as the program does, then runs the commands; gives what they printed.</summary>
	public static string Start(params string[] commands)
	{
		Fresh();
		return Restart(commands);
	}

	/// <summary>The same, keeping the prefs file of the last run.</summary>
	public static string Restart(params string[] commands)
	{
		Fresh(true);
		Host.Start();
		return Run(commands);
	}

	public static string Run(params string[] commands)
	{
		return Out(() =>
		{
			foreach (var command in commands)
			{
				Host.Execute(command);
			}
		});
	}

	/// <summary>What the action printed.</summary>
	public static string Out(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static string Label(string path)
	{
		var go = Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && Host.PathOf(g.transform) == path);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}
}
