using UnityEngine;
using Xunit;

// The engine stand-in is one global world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as a user of the start does: its commands, its scene code and the frame loop.
/// </summary>
public abstract class Play
{
	protected static string Run(params string[] lines)
	{
		string output = "";
		foreach (var line in lines)
			output += Program.Run(line);
		return output;
	}

	// Runs frames, a step at a time, until the condition holds or the seconds are up; says whether it held.
	protected static bool WaitFor(System.Func<bool> condition, float seconds, float step)
	{
		for (float waited = 0; waited < seconds && !condition(); waited += step)
			Run("wait " + step.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return condition();
	}

	protected static GameObject Find(string name) { return Program.Find(name); }
	protected static T Get<T>(string name) { return Program.Find(name).GetComponent<T>(); }

	// A level on a desktop, at normal time, with no score.
	protected static void Load(string level)
	{
		Program.Start(false);
		Time.timeScale = 1;
		GameManager.score = 0;
		World.Load(level);
		Run("seed 1", "wait 0.02");
	}

	// MainGame with the first wave in and the player up.
	protected static void Begin()
	{
		Load("MainGame");
		Run("activate BeginGameListener", "wait 3");
	}
}
