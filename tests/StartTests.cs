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
	public void TheBeginListenerBringsTheInvadersInThenThePlayerUp()
	{
		Load("MainGame");
		Assert.Contains("BeginGameListener: inactive", Run("activate BeginGameListener", "wait 0.1", "show"));
		// Bottom row first.
		Assert.True(Find("Invader3(Clone)#11").activeSelf);
		Assert.False(Find("Invader1(Clone)#0").activeSelf);
		Run("wait 1.5");
		Assert.True(Find("Invader1(Clone)#0").activeSelf);
		Assert.False(Find("Player").activeSelf);
		Run("wait 1.5");
		Assert.True(Find("Player").activeSelf);
	}

	[Fact]
	public void AnUnknownObjectOrCommandIsSaidAndTheRunGoesOn()
	{
		Load("MainGame");
		Assert.Equal("no object Nothing\nunknown command: fly\n", Run("where Nothing", "fly"));
		Assert.Equal("Player: inactive at (0.00, 3.00, 0.00)\n", Run("where Player"));
	}
}
