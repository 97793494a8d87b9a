/*
 * Plays through a whole invader wave and a pause to check the wave change, bombing after a column
 * is cleared, and freezing while paused. The wave array lists all 55 invader names in the order
 * the tests address them, so a test can hit every invader or pick a column by index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests : Play
{
	/// <summary>
	/// Holds 11 Invader1, 22 Invader2 and 22 Invader3 names, at indices 0–10, 11–32 and 33–54.
	/// </summary>
	static readonly string[] wave = Enumerable.Range(0, 11).Select(i => "Invader1(Clone)#" + i)
		.Concat(Enumerable.Range(0, 22).Select(i => "Invader2(Clone)#" + i))
		.Concat(Enumerable.Range(0, 22).Select(i => "Invader3(Clone)#" + i)).ToArray();

	[Fact]
	public void TheLastInvaderOfAWaveBringsTheNextWaveHalfARowLower()
	{
		Begin();
		InvaderManager.use.dudChance = 0;
		Assert.True(BunkerManager.use.Splat(2, new Vector2(0.5f, 0.5f)));
		// With a bomb in flight the change of wave waits for it, and the grid still stands.
		Run("wait 1");
		// One missile hit per invader clears the wave, after which a restart listener shows as
		// active.
		foreach (var invader in wave)
			Run("send " + invader + " OnCollisionEnter Missile(Clone)#0");
		Assert.True(wave.All(i => !Find(i).activeSelf));
		Assert.Contains("RestartGameListener: active", Run("wait 0.1", "show"));

		Run("wait 3");
		Assert.True(Get<AudioSource>("NextLevelAudio").isPlaying);
		Assert.DoesNotContain(" active", Run("wait 1", "where Player"));
		// By 7 s the whole wave is back with the grid 3 units below 57.3, the bunker accepts a
		// splat again, and the player and game manager are reset.
		Run("wait 3");
		Assert.True(wave.All(i => Find(i).activeSelf));
		Assert.Equal(57.3f - 3, Find("Invaders").transform.position.y, 0.01f);
		Assert.True(BunkerManager.use.Splat(2, new Vector2(0.5f, 0.5f)));
		Assert.True(Find("Player").activeSelf);
		Assert.Equal(0, Find("GameManager").transform.position.z, 0.01f);
		Assert.Equal("990", Scenes.scoreListener.name);

		// In the new wave an emptied column drops no more bombs.
		InvaderManager.use.accurateBombChance = 0;
		for (int row = 0; row < 5; row++)
			Run("send " + wave[row == 0 ? 0 : row < 3 ? 11 + (row - 1) * 11 : 33 + (row - 3) * 11] + " OnCollisionEnter Missile(Clone)#0");
		// Over 600 frames of 0.02 s, which is 12 s, no active bomb may appear more than 2.5 units
		// left of Invader1 #1.
		for (int frame = 0; frame < 600; frame++)
		{
			Run("wait 0.02");
			foreach (var bomb in InvaderManager.use.bombs)
				Assert.False(bomb.activeSelf && bomb.transform.position.x < Find("Invader1(Clone)#1").transform.position.x - 2.5f);
		}
	}

	[Fact]
	public void PauseFreezesInvadersBombsAndTimersUntilPausedAgain()
	{
		Begin();
		Run("wait 1");
		var invaders = Find("Invaders").transform;
		// First throws if no bomb is active after one second.
		var bomb = InvaderManager.use.bombs.First(b => b.activeSelf).transform;
		Run("press Pause", "wait 0.02");
		Vector3 march = invaders.position, fall = bomb.position;
		Run("wait 5");
		Assert.True(Find("Paused").activeSelf);
		Assert.Equal(march, invaders.position);
		Assert.Equal(fall, bomb.position);
		// Pausing must not launch further bombs, so at most the tracked one is active.
		Assert.False(InvaderManager.use.bombs.Count(b => b.activeSelf) > 1);
		Run("press Pause", "wait 0.1");
		Assert.False(Find("Paused").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(march, invaders.position);
		Assert.NotEqual(fall, bomb.position);

		// A reload while paused runs in normal time.
		Run("press Pause", "wait 0.1", "press Reset", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
	}
}
