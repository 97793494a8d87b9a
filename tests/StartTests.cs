/*
 * Checks the start's own flow: the loader handing on to the title, what BeginGameListener sets up
 * and in what order, and how an unknown name or command is reported while the run goes on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void OnADesktopTheLoaderGoesOnToTheTitle()
	{
		Program.Start(false);
		Assert.StartsWith("level: Loader", Run("show"));
		Assert.StartsWith("level: Title\nInsertCoin: Insert Coin", Run("wait 0.05", "show"));
	}

	[Fact]
	public void TheBeginListenerSetsUpTheFieldBringsTheInvadersInThenThePlayerUp()
	{
		PlayerPrefs.SetInt("HighScore", 700);
		Load("MainGame");
		Assert.Contains("Score: Score   0\nHighScore: High   700\n", Run("show"));
		Assert.Contains("BeginGameListener: inactive", Run("activate BeginGameListener", "wait 0.1", "show"));
		// Four bunkers about 15.3 units apart, and each fresh one can be splatted at (0.1, 0.9).
		Assert.Equal(new[] { -22.97f, -7.66f, 7.66f, 22.97f }, BunkerManager.use.bunkers.Select(b => (float)System.Math.Round(b.transform.position.x, 2)));
		Assert.True(Enumerable.Range(0, 4).All(i => BunkerManager.use.bunkers[i].activeSelf && BunkerManager.use.Splat(i, new Vector2(0.1f, 0.9f))));
		// Bottom row first.
		Assert.True(Find("Invader3(Clone)#11").activeSelf);
		Assert.False(Find("Invader1(Clone)#0").activeSelf);
		Run("wait 1.5");
		Assert.True(Find("Invader1(Clone)#0").activeSelf);
		Assert.False(Find("Player").activeSelf);
		Assert.Equal("BoundaryLeft: inactive at (-34.62, 35.00, 0.00)\nBoundaryRight: active at (34.62, 35.00, 0.00)\n", Run("where BoundaryLeft", "where BoundaryRight"));
		Assert.Equal("Player: active at (-30.62, 3.00, 0.00)\n", Run("wait 1", "where Player"));
	}

	[Fact]
	public void AnUnknownObjectOrCommandIsSaidAndTheRunGoesOn()
	{
		Load("MainGame");
		Assert.Equal("no object Nothing\nunknown command: fly\n", Run("where Nothing", "fly"));
		// Before the listener runs, the cannon waits inactive at x 0; it is placed at -30.62 when
		// it comes up.
		Assert.Equal("Player: inactive at (0.00, 3.00, 0.00)\n", Run("where Player"));
	}
}
