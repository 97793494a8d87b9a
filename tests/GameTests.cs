/*
 * Plays MainGame through the start's command lines and checks what the player would see: the
 * cannon and its one missile, invaders that score, speed up, bomb and turn to duds, the bunkers,
 * the UFO, the bonus life, game over, asteroids, pooled explosions and the score listeners. Each
 * test loads MainGame afresh through Play, most through Begin so the wave and cannon are already
 * up. It then drives the game with lines such as "press Fire", "axis Horizontal 1", "send <object>
 * <message> <other>" and "wait <seconds>", and reads objects back by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	static bool Active(string name) { return Find(name).activeSelf; }
	static float X(string name) { return Find(name).transform.position.x; }
	/// <summary>
	/// Counts live copies by name; a copy that is switched off, or sits under one that is, is left
	/// out, so a finished explosion drops out of the count.
	/// </summary>
	static int Count(string name) { return World.objects.Count(o => o.name == name && o.activeInHierarchy); }

	[Fact]
	public void TheCannonMovesInsideThePlayfieldAndFiresOneMissileAtATime()
	{
		Begin();
		Run("axis Horizontal 1", "wait 1");
		// One second at full right axis is expected to carry the cannon 14 units from its start at
		// -30.625, to about -16.6.
		Assert.Equal(-30.625f + 14, X("Player"), 0.3f);
		Run("axis Horizontal -1", "wait 2", "axis Horizontal 0");
		// Two seconds left at that speed would cover 28 units, 14 past the start, so matching
		// -30.625 within 0.01 shows the cannon is held there.
		Assert.Equal(-30.625f, X("Player"), 0.01f);

		// Taken before firing, so the later checks all read this same missile.
		var missile = Get<MissileControl>("Missile(Clone)#0");
		// The second press comes while missile #0 is still flying, so missile #1 must stay
		// kinematic and unlaunched.
		Run("press Fire", "wait 0.1", "press Fire", "wait 0.1");
		Assert.Equal(60, missile.GetComponent<Rigidbody>().velocity.y);
		Assert.True(missile.GetComponent<AudioSource>().isPlaying && missile.GetComponent<Renderer>().enabled);
		Assert.Equal(5, missile.GetComponent<TrailRenderer>().time);
		Assert.True(Get<Rigidbody>("Missile(Clone)#1").isKinematic);

		// A hit on Top hides missile #0 and makes one dud explosion; the short wait lets that
		// frame run.
		Run("send Missile(Clone)#0 OnCollisionEnter Top", "wait 0.02");
		Assert.False(missile.GetComponent<Renderer>().enabled);
		Assert.Equal(1, Count("DudExplosion(Clone)"));
		// With #0 finished, Fire now launches #1.
		Run("press Fire", "wait 0.1");
		Assert.False(Get<Rigidbody>("Missile(Clone)#1").isKinematic);
		// A hit on an invader makes no dud explosion, so the count stays at the one from the Top
		// hit.
		Run("send Missile(Clone)#1 OnCollisionEnter Invader3(Clone)#0", "wait 0.02");
		Assert.Equal(1, Count("DudExplosion(Clone)"));
	}

	[Fact]
	public void HitInvadersExplodeAndScoreTheMarchSpeedsUpAndADudFallsToTheGround()
	{
		Begin();
		// With no chance of a dud, a hit invader simply explodes.
		InvaderManager.use.dudChance = 0;
		var invaders = Find("Invaders").transform;
		Run("send Invader3(Clone)#11 OnCollisionEnter Missile(Clone)#0");
		Assert.False(Active("Invader3(Clone)#11"));
		// An Invader3 is worth 10 points.
		Assert.Equal(10, GameManager.score);
		Assert.Equal(Find("Invader3(Clone)#11").transform.position, Find("InvaderExplosion(Clone)#0").transform.position);
		Assert.True(Active("InvaderExplosion(Clone)#0"));

		// The march distance over half a second is measured before and after 22 Invader2 hits, and
		// the later distance must be 1.625 times the first.
		float x = invaders.position.x;
		Run("wait 0.5");
		float slow = System.Math.Abs(invaders.position.x - x);
		for (int i = 0; i < 22; i++)
			Run("send Invader2(Clone)#" + i + " OnCollisionEnter Missile(Clone)#0");
		x = invaders.position.x;
		Run("wait 0.5");
		Assert.Equal(slow * 1.625f, System.Math.Abs(invaders.position.x - x), 0.1f);
		// 22 Invader2 hits at 20 each, plus the first 10: 10 + 440 = 450.
		Assert.Equal(10 + 22 * 20, GameManager.score);
		// More than one bomb must be out at once within six seconds, checked every 0.02 s.
		Assert.True(WaitFor(() => InvaderManager.use.bombs.Count(b => b.activeSelf) > 1, 6, 0.02f));

		// Now every hit invader turns into a dud: it stays active and falls instead of exploding.
		InvaderManager.use.dudChance = 1;
		var dud = Find("Invader3(Clone)#12");
		float y = dud.transform.position.y;
		Run("send Invader3(Clone)#12 OnCollisionEnter Missile(Clone)#0", "wait 0.2");
		Assert.True(dud.activeSelf && dud.transform.position.y < y);
		// The dud takes the destroyed material of the third invaderInfo entry and carries the
		// smoke trail as its child.
		Assert.Same(InvaderManager.use.invaderInfo[2].destroyedMaterial, dud.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(dud.transform, Find("SmokeTrail").transform.parent);
		Assert.Equal(1, Count("DudExplosion(Clone)"));
		// Reaching the ground ends the dud; the trail is let go and stops emitting, and 2.1 s
		// later it is switched off too.
		Run("send Invader3(Clone)#12 OnCollisionEnter Ground");
		Assert.False(dud.activeSelf);
		Assert.Null(Find("SmokeTrail").transform.parent);
		Assert.False(Get<ParticleSystem>("SmokeTrail").isPlaying);
		Run("wait 2.1");
		Assert.False(Active("SmokeTrail"));
	}

	[Fact]
	public void TheGridMarchesWithItsSoundTurnsAtTheBoundaryAndStepsDown()
	{
		Begin();
		var invaders = Find("Invaders").transform;
		var audio = Get<AudioSource>("InvaderAudio");
		var material = Get<Renderer>("Invader1(Clone)#0").sharedMaterial;
		var pitches = new System.Collections.Generic.List<float>();
		var frames = new System.Collections.Generic.List<float>();
		// Five samples 0.95 s apart: the pitch, rounded to one decimal, must take 4 different
		// values, and the texture offset must flip between the two frames 0 and 0.5.
		for (int step = 0; step < 5; step++)
		{
			Run("wait 0.95");
			pitches.Add((float)System.Math.Round(audio.pitch, 1));
			frames.Add(material.mainTextureOffset.x);
		}
		Assert.True(audio.isPlaying);
		Assert.Equal(4, pitches.Distinct().Count());
		Assert.Equal(new[] { 0f, 0.5f }, frames.Distinct().OrderBy(f => f));

		float x = invaders.position.x, y = invaders.position.y;
		// Touching the right boundary reverses the march and drops the grid 3 units within 2 s,
		// and the two boundaries swap which one is on.
		Run("send Invader3(Clone)#21 OnTriggerEnter BoundaryRight", "wait 2");
		Assert.True(invaders.position.x < x);
		Assert.Equal(y - 3, invaders.position.y, 0.01f);
		Assert.True(Active("BoundaryLeft") && !Active("BoundaryRight"));
	}

	[Fact]
	public void BombsFallFromTheLowestInvaderAndGoWhenTheyHitOrFallAway()
	{
		Load("MainGame");
		InvaderManager.use.accurateBombChance = 1;
		// The first bomb is expected between 3.3 and 3.6 s after the listener is switched on.
		Run("activate BeginGameListener", "wait 3.3");
		Assert.False(InvaderManager.use.bombs.Any(b => b.activeSelf));
		Run("wait 0.3");
		var bomb = InvaderManager.use.bombs.Single(b => b.activeSelf);
		// The column nearest the player at the left edge, from its bottom invader.
		Assert.Equal(X("Invader3(Clone)#11"), bomb.transform.position.x, 0.2f);
		// It starts below 30.3, which is 33.3 less 3, and falls at 25 units per second.
		Assert.True(bomb.transform.position.y < 33.3f - 3 && bomb.GetComponent<Rigidbody>().velocity.y == -25);

		// A ground hit removes the bomb and makes one bomb explosion.
		Run("send Bomb#1 OnCollisionEnter Ground", "wait 0.02");
		Assert.False(bomb.activeSelf);
		Assert.Equal(1, Count("BombExplosion(Clone)"));
		Run("wait 0.2");
		// Another bomb is out 0.2 s later; left alone it is gone within 2 s, and no bomb explosion
		// is active by then.
		bomb = InvaderManager.use.bombs.Single(b => b.activeSelf);
		Run("wait 2");
		Assert.False(bomb.activeSelf);
		Assert.Equal(0, Count("BombExplosion(Clone)"));
	}

	[Fact]
	public void APlayerHitLosesALifeShakesTheCameraAndComesBackUntilTheGameIsOver()
	{
		// Cleared so that the game over below makes 10 the high score.
		PlayerPrefs.SetInt("HighScore", 0);
		Begin();
		Run("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
		var camera = Find("MainCamera").transform;
		// The camera's resting spot and the cannon's spot after moving right.
		Vector3 view = camera.localPosition, at = Find("Player").transform.position;
		Assert.Equal(2, Count("LifeIcon(Clone)"));
		// A bomb hit removes the cannon, explodes where it stood, shakes the camera and takes one
		// of the two life icons.
		Run("send Player OnCollisionEnter Bomb#0", "wait 0.1");
		Assert.False(Active("Player"));
		Assert.True(Active("PlayerExplosion"));
		Assert.Equal(at, Find("PlayerExplosion").transform.position);
		Assert.NotEqual(view, camera.localPosition);
		Assert.Equal(1, Count("LifeIcon(Clone)"));
		// For the next second the invaders hold still while the camera settles; the cannon is back
		// at its start 3 s after the hit, and one second later the march and the bombs resume.
		float x = X("Invaders");
		Run("wait 1");
		Assert.Equal(view, camera.localPosition);
		Assert.Equal(x, X("Invaders"));
		Run("wait 2");
		Assert.Equal("Player: active at (-30.62, 3.00, 0.00)\n", Run("where Player"));
		Run("wait 1");
		Assert.NotEqual(x, X("Invaders"));
		Assert.True(InvaderManager.use.bombs.Any(b => b.activeSelf));

		// One Invader3 kill scores 10, then two more hits 3.1 s apart use up the last life.
		Run("send Invader3(Clone)#0 OnCollisionEnter Missile(Clone)#0", "send Player OnCollisionEnter Bomb#0", "wait 3.1", "send Player OnCollisionEnter Bomb#0", "wait 3.1");
		// The game-over text comes in a letter at a time: first "G ", and 1.5 s later the whole
		// spaced-out line.
		Assert.Equal("G ", Get<Text>("GameOver").text);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(10, PlayerPrefs.GetInt("HighScore", 0));
		Assert.Contains("GameOver: G a m e   O v e r \n", Run("wait 1.5", "show"));
		Assert.Contains("GameoverListener: active", Run("show"));
	}

	[Fact]
	public void MissilesCarveBunkersFlyThroughHolesAndInvadersBlowThemAway()
	{
		Begin();
		float[] bunkerX = BunkerManager.use.bunkers.Select(b => b.transform.position.x).ToArray();
		// The cannon moves right first, then each of three shots meets Bunker#0.
		Run("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
		for (int shot = 0; shot < 3; shot++)
			Run("press Fire", "wait 0.2", "send Bunker#0 OnTriggerStay Missile(Clone)#" + shot);
		// Each of the first two carves a spot and ends there; the third meets only holes.
		Assert.True(Get<Rigidbody>("Missile(Clone)#0").isKinematic && Get<Rigidbody>("Missile(Clone)#1").isKinematic);
		Assert.False(Get<Rigidbody>("Missile(Clone)#2").isKinematic);
		Assert.Equal(2, Count("DudExplosion(Clone)"));

		// An invader reaching a bunker destroys it, with an explosion where the bunker stood.
		Run("send Bunker#1 OnTriggerEnter Invader3(Clone)#11");
		Assert.False(Active("Bunker#1"));
		Assert.Equal(Find("Bunker#1").transform.position, Find("BunkerExplosion(Clone)#0").transform.position);
		Assert.True(Active("BunkerExplosion(Clone)#0"));

		// Reloaded with the invaders starting at height 42, no bunker is up 0.1 s after the game
		// begins.
		Load("MainGame");
		InvaderManager.use.startHeight = 42;
		Run("activate BeginGameListener", "wait 0.1");
		Assert.True(BunkerManager.use.bunkers.All(b => !b.activeSelf));
	}

	[Fact]
	public void TheUFOCrossesIsShotForPointsAndComesBackWhole()
	{
		Begin();
		var ufo = Find("UFO");
		// There is no UFO in the first 16.5 s; it then appears within 10 s, 59 to 60 units to one
		// side, moving 10 units per second.
		Run("wait 16.5");
		Assert.False(ufo.activeSelf);
		WaitFor(() => ufo.activeSelf, 10, 0.1f);
		float x = ufo.transform.position.x;
		Assert.InRange(System.Math.Abs(x), 59, 60);
		Run("wait 1");
		Assert.Equal(10, System.Math.Abs(ufo.transform.position.x - x), 0.5f);
		// By then it has been flying about 13 s, some 130 units at that speed, and it must be
		// gone.
		Run("wait 12");
		Assert.False(ufo.activeSelf);

		// The next crossing is waited for up to 31 s, checked every second.
		WaitFor(() => ufo.activeSelf, 31, 1);
		// When shot, it scores one of four values and shows that score as text, explodes and
		// hides, and its sound rises in pitch and softens; 1.6 s later both the text and the UFO
		// are gone.
		Run("send UFO OnCollisionEnter Missile(Clone)#0", "wait 0.5");
		Assert.Contains(GameManager.score, new[] { 50, 100, 150, 300 });
		Assert.Equal(GameManager.score.ToString(), Get<Text>("UFOScore").text);
		Assert.True(Active("UFOScore") && Active("InvaderExplosion(Clone)#0"));
		Assert.False(ufo.GetComponent<Renderer>().enabled);
		Assert.True(ufo.GetComponent<AudioSource>().pitch > 1.5f && ufo.GetComponent<AudioSource>().volume < 1);
		Run("wait 1.6");
		Assert.False(Active("UFOScore") || ufo.activeSelf);

		// The crossing after that starts whole: visible, at normal pitch and on the Invader layer.
		WaitFor(() => ufo.activeSelf, 31, 1);
		Assert.True(ufo.GetComponent<Renderer>().enabled);
		Assert.Equal(1, ufo.GetComponent<AudioSource>().pitch);
		Assert.Equal(LayerMask.NameToLayer("Invader"), ufo.layer);
	}

	[Fact]
	public void TheBonusLifeComesOnceAGameWithItsIconSoundAndFlare()
	{
		Begin();
		// With the bonus at 20 points, two Invader3 kills at 10 each reach it.
		GameManager.use.bonusLifeScore = 20;
		var flare = Find("Flare").transform;
		Run("send Invader3(Clone)#0 OnCollisionEnter Missile(Clone)#0", "send Invader3(Clone)#1 OnCollisionEnter Missile(Clone)#0", "wait 0.5");
		Assert.Equal(3, Count("LifeIcon(Clone)"));
		Assert.True(Get<AudioSource>("ExtraLifeAudio").isPlaying && Active("Flare"));
		// Half a second in, the flare's scale is expected near 0.9375, which is 0.75 times 1.25,
		// within 0.05.
		Assert.Equal(0.75f * 1.25f, flare.localScale.x, 0.05f);
		Assert.NotEqual(Quaternion.identity, flare.rotation);
		// A third kill, at 30 points, gives no second bonus life, and the flare is gone 2 s later.
		Run("send Invader3(Clone)#2 OnCollisionEnter Missile(Clone)#0", "wait 2");
		Assert.False(Active("Flare"));
		Assert.Equal(3, Count("LifeIcon(Clone)"));
	}

	[Fact]
	public void AnInvaderInTheLandingZoneEndsTheGame()
	{
		Begin();
		// A landing starts its sound and stops the march; game over shows between 0.9 and 1.1 s
		// later, with the cannon gone.
		Run("send LandingZone OnTriggerEnter Invader3(Clone)#11");
		Assert.True(Get<AudioSource>("LandedAudio").isPlaying);
		float x = X("Invaders");
		Run("wait 0.9");
		Assert.Equal(x, X("Invaders"));
		Assert.False(Active("GameOver"));
		Run("wait 0.2");
		Assert.True(Active("GameOver"));
		Assert.False(Active("Player"));
	}

	[Fact]
	public void AsteroidsSetOffFromASideOfTheFieldAndAreFreedWhenTheyLeave()
	{
		// Loaded without Begin: the asteroids are out before any wave.
		Load("MainGame");
		var asteroid = Find("Asteroid#0");
		Assert.True(asteroid.activeSelf);
		// 197 to 200 units to one side, pushed toward the other side at 40 to 130 units per
		// second, since push and x must have opposite signs.
		Assert.InRange(System.Math.Abs(asteroid.transform.position.x), 197, 200);
		float push = asteroid.GetComponent<Rigidbody>().velocity.x;
		Assert.InRange(System.Math.Abs(push), 40, 130);
		Assert.True(push * asteroid.transform.position.x < 0);
		Assert.InRange(asteroid.transform.localScale.x, 2, 11);
		Assert.NotNull(asteroid.GetComponent<MeshFilter>().mesh);

		// Leaving the field frees the asteroid, stopped and switched off; within 12 s at least one
		// of the first four asteroids is out again.
		Run("send AsteroidField OnTriggerExit Asteroid#0");
		Assert.False(asteroid.activeSelf);
		Assert.Equal(Vector3.zero, asteroid.GetComponent<Rigidbody>().velocity);
		Run("wait 12");
		Assert.Contains(Enumerable.Range(0, 4), i => Active("Asteroid#" + i));
	}

	[Fact]
	public void ExplosionsComeFromTheirPoolsGoAfterTheirLifetimeAndTheLightFades()
	{
		Begin();
		Run("send Invader3(Clone)#11 OnCollisionEnter Missile(Clone)#0", "wait 0.5");
		// The invader explosion's light is near 1.5 at 0.5 s, and the explosion is gone by 1.05 s.
		Assert.Equal(1.5f, Get<Light>("InvaderExplosion(Clone)#0").intensity, 0.05f);
		Run("wait 0.55");
		Assert.False(Active("InvaderExplosion(Clone)#0"));

		// The first active bomb is sent into the ground; its explosion is still up 0.6 s later and
		// gone by 0.8 s.
		Run("send Bomb#" + System.Array.FindIndex(InvaderManager.use.bombs, b => b.activeSelf) + " OnCollisionEnter Ground", "wait 0.6");
		Assert.True(Active("BombExplosion(Clone)#0"));
		Run("wait 0.2");
		Assert.False(Active("BombExplosion(Clone)#0"));

		// Six missiles end on Top, with the cannon moving right between shots so each ends at its
		// own x.
		for (int shot = 0; shot < 6; shot++)
			Run("press Fire", "wait 0.02", "axis Horizontal 1", "wait 0.02", "send Missile(Clone)#" + shot + " OnCollisionEnter Top");
		// Only five dud explosions are active at once.
		Assert.Equal(5, Count("DudExplosion(Clone)"));
		// A full pool reuses its first.
		Assert.Equal(X("Missile(Clone)#5"), X("DudExplosion(Clone)#0"));
	}

	[Fact]
	public void TheListenersCarryTheScoreAndResetTheGame()
	{
		Begin();
		Run("send Invader3(Clone)#0 OnCollisionEnter Missile(Clone)#0", "wait 0.02");
		// The score listener's name follows the score: 10 after one Invader3 kill.
		Assert.Equal("10", Scenes.scoreListener.name);
		// Reset leaves the shown score at 10 and the cannon gone.
		Assert.Contains("Score: Score   10", Run("press Reset", "wait 0.1", "show"));
		Assert.False(Active("Player"));
		PlayerPrefs.SetInt("HighScore", 250);
		// The reset listener zeroes the score, shows the stored high score of 250 and then
		// switches itself off.
		Assert.Contains("Score: Score   0\nHighScore: High   250\n", Run("activate ResetGameAndScoreListener", "wait 0.1", "show"));
		Assert.Contains("ResetGameAndScoreListener: inactive", Run("show"));
	}
}
