using System.IO;
using UnityEngine;
using Xunit;

// the engine's state is global, as Unity's is: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts the game afresh in the example's host, with a PlayerPrefs file of its own
public abstract class GameTest
{
	/// <summary>
	/// Each test gets its own temp prefs file, so saved progress never leaks into another test.
	/// </summary>
	protected readonly string prefs = Path.GetTempFileName();
	protected GameManager gm;

	protected GameTest()
	{
		gm = Host.Boot(prefs);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Command(command);
	}

	protected static T Find<T>() where T : Component => Host.Find<T>();

	// level n loaded from the main menu, as the level buttons do
	protected PlayerVehicle Level(int n)
	{
		// 30 frames reach the main menu, and 10 frames finish loading the level.
		Run("frames 30", "level " + n, "frames 10");
		return Find<PlayerVehicle>();
	}
}
