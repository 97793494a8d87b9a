// The start's scene code: builds the objects of the Loader, Title and MainGame scenes as the engine's scene
// files would, every field the scripts read wired, with blank placeholders for the art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// MainGame's listener objects, through which the app that hosts the game starts it and reads its state.
	public static readonly List<GameObject> listeners = new List<GameObject>();
	/// <summary>
	/// Holds the MainGame score object only while that scene is loaded. Build resets it to null
	/// before any other scene is built.
	/// </summary>
	public static GameObject scoreListener;

	public static void Register()
	{
		World.levels = new[] { "Loader", "Title", "MainGame" };
		// Build is handed to World as the function that fills a level by its name. The levels
		// array gives the names in index order, which Program's show looks up through
		// Application.loadedLevel.
		World.buildScene = Build;
	}

	static void Build(string level)
	{
		// Cleared first, so the listener list holds only the listeners of the scene being built.
		listeners.Clear();
		scoreListener = null;
		// Any name other than Loader or Title builds MainGame.
		if (level == "Loader")
			BuildLoader();
		else if (level == "Title")
			BuildTitle();
		else
			BuildMainGame();
	}

	static GameObject Make(string name, Transform parent, Vector3 position, params System.Type[] types)
	{
		var go = new GameObject(name, types);
		// Passing false keeps the position as an offset from the parent, so the next line places
		// the object relative to that parent. With a null parent, it is the world position.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		var renderer = go.GetComponent<Renderer>();
		// Each renderer gets its own blank material, so a later read of Renderer.material has a
		// material to copy.
		if (renderer != null)
			renderer.sharedMaterial = new Material();
		return go;
	}

	/// <summary>
	/// The object must already carry a BoxCollider, since both lines below fetch it and set its
	/// size and trigger flag.
	/// </summary>
	static GameObject Solid(GameObject go, Vector3 size, bool trigger = false, string tag = "Untagged")
	{
		go.GetComponent<BoxCollider>().size = size;
		go.GetComponent<BoxCollider>().isTrigger = trigger;
		go.tag = tag;
		return go;
	}

	// Moved only by its velocity and forces, as these bodies have no gravity in the scene.
	static GameObject Weightless(GameObject go, bool active)
	{
		go.GetComponent<Rigidbody>().useGravity = false;
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform canvas, string text, bool active = true)
	{
		// The RectTransform takes the place of the plain Transform that every object starts with.
		var go = Make(name, canvas, Vector3.zero, typeof(RectTransform), typeof(Text));
		go.GetComponent<Text>().text = text;
		go.SetActive(active);
		// Returns the Text rather than the object, so callers that need the object go through
		// gameObject, as BuildLoader does when it adds the blink script.
		return go.GetComponent<Text>();
	}

	static AudioSource Sound(string name)
	{
		return Make(name, null, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
	}

	static GameObject Listener(string name, bool active)
	{
		var go = Make(name, null, Vector3.zero);
		go.SetActive(active);
		// Each listener is recorded so that Program's show can report its active flag.
		listeners.Add(go);
		return go;
	}

	static GameObject Explosion(string name, Transform prefabs, float lifetime)
	{
		var go = Make(name, prefabs, Vector3.zero, typeof(ParticleSystem));
		// Lifetimes set in this file range from 0.5 s for a dud to 2 s for the player's explosion
		// and the smoke trail.
		go.GetComponent<ParticleSystem>().startLifetime = lifetime;
		return go;
	}

	static void BuildLoader()
	{
		// The tag is what lets Camera.main find this camera.
		Make("MainCamera", null, new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
		var canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;
		var cover = Make("BarInnerCover", canvas, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
		// The cover's full size, 400 by 20, is what the Loader script receives as barInnerCover.
		cover.sizeDelta = new Vector2(400, 20);
		Label("Loading", canvas, "Loading").gameObject.AddComponent<BlinkObject>();
		Make("Loader", null, Vector3.zero, typeof(Loader)).GetComponent<Loader>().barInnerCover = cover;
	}

	static void BuildTitle()
	{
		RenderSettings.fog = true;
		Make("MainCamera", null, new Vector3(0, 6, -16), typeof(Camera)).tag = "MainCamera";
		// Looks straight down the y axis at the table.
		var coinCamera = Make("CoinCamera", null, new Vector3(6, 20, 0), typeof(Camera), typeof(NoFog));
		coinCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Make("Planet", null, new Vector3(0, 30, 80), typeof(Renderer), typeof(RotateObject));
		var canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;
		var insertCoin = Label("InsertCoin", canvas, "Insert Coin");
		var controls = Label("ControlsText", canvas, "Move: Horizontal   Fire: Fire   Pause: Pause   Restart: Reset");
		// Only the Text is switched off, while its object stays active, so show leaves this label
		// out until something enables the Text again.
		controls.enabled = false;
		var cursor = Make("Cursor", canvas, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(CursorControl)).GetComponent<CursorControl>();

		var title = Make("TitleManager", null, Vector3.zero, typeof(AudioSource), typeof(TitleManager)).GetComponent<TitleManager>();
		title.insertCoinText = insertCoin;
		title.title3D = Make("Title3D", null, new Vector3(0, 8, 4), typeof(Renderer), typeof(AudioSource)).transform;

		var coin = Solid(Make("Coin", null, new Vector3(0, 0.5f, 0), typeof(Rigidbody), typeof(AudioSource), typeof(BoxCollider), typeof(Renderer), typeof(CoinControl)), new Vector3(1, 0.2f, 1)).GetComponent<CoinControl>();
		// It lies still on the table, which the engine's collisions would hold it on.
		coin.GetComponent<Rigidbody>().isKinematic = true;
		// The coin and the cursor refer to each other, so both links are set here, along with the
		// sounds and the two hand sprites.
		coin.cursor = cursor;
		coin.coinSound = new AudioClip();
		coin.pickupSound = new AudioClip();
		cursor.coinCamera = coinCamera.GetComponent<Camera>();
		cursor.coin = coin;
		cursor.openHand = new Sprite();
		cursor.closedHand = new Sprite();

		// The slot's mouth, above the point where the coin is guided to, and the slot below it.
		var helper = Make("SlotHelper", null, Vector3.zero, typeof(BoxCollider), typeof(CoinSlotHelper)).GetComponent<CoinSlotHelper>();
		// targetPosition is read from the helper's own starting value. The mouth's centre sits 0.8
		// above it, so a target at the origin puts the mouth at y 0.8 and the slot at y -0.5.
		helper.transform.position = helper.targetPosition + Vector3.up * 0.8f;
		// Its 0.8-high trigger box spans from 0.4 to 1.2 above the target point.
		Solid(helper.gameObject, new Vector3(1.5f, 0.8f, 1.5f), true);
		// The slot's 0.4-high trigger box spans from 0.7 to 0.3 below the target point, leaving a
		// gap of 0.7 under the mouth.
		var slot = Solid(Make("Slot", null, helper.targetPosition - Vector3.up * 0.5f, typeof(AudioSource), typeof(BoxCollider), typeof(CoinSlot)), new Vector3(1.5f, 0.4f, 1.5f), true);
		slot.GetComponent<CoinSlot>().titleManager = title;

		var button = Solid(Make("Button", null, new Vector3(-3, 0.5f, -5), typeof(AudioSource), typeof(BoxCollider), typeof(Renderer), typeof(ButtonControl)), new Vector3(2, 0.5f, 2)).GetComponent<ButtonControl>();
		button.cursor = cursor;
		// The button is given the label objects, not their Text components.
		button.insertCoinText = insertCoin.gameObject;
		button.controlsText = controls.gameObject;
	}

	static void BuildMainGame()
	{
		var prefabs = Make("Prefabs", null, Vector3.zero);
		// All six managers share one object, which is also the camera's parent, so moving
		// GameManager carries the camera with it.
		var game = Make("GameManager", null, Vector3.zero, typeof(GameManager), typeof(InvaderManager), typeof(BunkerManager), typeof(UFOManager), typeof(ExplosionManager), typeof(CameraShake));
		var camera = Make("MainCamera", game.transform, new Vector3(0, 35, -75), typeof(Camera));
		camera.tag = "MainCamera";
		// The starfield sits 400 ahead along the camera's own z axis and moves with the camera.
		Make("Starfield", camera.transform, new Vector3(0, 0, 400), typeof(Renderer), typeof(ScrollTexture));
		var canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;

		var manager = game.GetComponent<GameManager>();
		manager.player = Solid(Make("Player", null, new Vector3(0, 3, 0), typeof(Rigidbody), typeof(BoxCollider), typeof(Renderer), typeof(PlayerControl)), new Vector3(4, 2, 1)).GetComponent<PlayerControl>();
		manager.player.GetComponent<Rigidbody>().isKinematic = true;
		// The player's missile is this prefab itself. Its own flag is active, but it stays
		// inactive in the hierarchy for as long as Prefabs is switched off.
		manager.player.missile = Weightless(Solid(Make("Missile", prefabs.transform, Vector3.zero, typeof(MissileControl), typeof(TrailRenderer), typeof(Renderer), typeof(Rigidbody), typeof(AudioSource), typeof(BoxCollider)), new Vector3(0.4f, 1.5f, 0.4f), false, "Missile"), true);
		manager.playerExplosion = Explosion("PlayerExplosion", null, 2);
		// The explosion has no parent, so it must be switched off directly.
		manager.playerExplosion.SetActive(false);
		// Tall trigger boxes tagged Boundary, 100 high around y 35, so each spans y -15 to 85.
		manager.boundaryTriggers = new[] {
			Solid(Make("BoundaryLeft", null, new Vector3(0, 35, 0), typeof(BoxCollider)), new Vector3(4, 100, 10), true, "Boundary"),
			Solid(Make("BoundaryRight", null, new Vector3(0, 35, 0), typeof(BoxCollider)), new Vector3(4, 100, 10), true, "Boundary") };
		manager.canvas = canvas;
		manager.scoreText = Label("Score", canvas, "");
		manager.highScoreText = Label("HighScore", canvas, "");
		// Paused and GameOver start inactive, so show does not list them.
		manager.pauseText = Label("Paused", canvas, "Paused", false);
		manager.gameOverText = Label("GameOver", canvas, "", false);
		manager.extraLifeIcon = Make("LifeIcon", prefabs.transform, Vector3.zero, typeof(RectTransform), typeof(Image));
		manager.flareImage = Make("Flare", canvas, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		manager.flareImage.gameObject.SetActive(false);
		manager.extraLifeAudio = Sound("ExtraLifeAudio");
		manager.nextLevelAudio = Sound("NextLevelAudio");
		manager.beginGameListener = Listener("BeginGameListener", false);
		manager.ResetGameAndScoreListener = Listener("ResetGameAndScoreListener", false);
		manager.gameoverListener = Listener("GameoverListener", false);
		// Its name is the score.
		manager.scoreListener = scoreListener = Make("ScoreListener", null, Vector3.zero);

		var invaders = game.GetComponent<InvaderManager>();
		// Entry i pairs a row count with points. Invader1 fills 1 row worth 30, while Invader2 and
		// Invader3 fill 2 rows each, worth 20 and 10.
		int[] rows = { 1, 2, 2 }, points = { 30, 20, 10 };
		invaders.invaderInfo = new Invader[3];
		for (int i = 0; i < 3; i++)
			invaders.invaderInfo[i] = new Invader {
				prefab = Solid(Make("Invader" + (i + 1), prefabs.transform, Vector3.zero, typeof(InvaderControl), typeof(Renderer), typeof(Rigidbody), typeof(BoxCollider)), new Vector3(4, 3, 2), false, "Invader"),
				material = new Material(), destroyedMaterial = new Material(), rows = rows[i], points = points[i] };
		invaders.invaderContainer = Make("Invaders", null, Vector3.zero).transform;
		invaders.invaderAudio = Sound("InvaderAudio");
		invaders.landedAudio = Sound("LandedAudio");
		invaders.smokeTrail = Explosion("SmokeTrail", null, 2);
		invaders.smokeTrail.AddComponent<AudioSource>();
		invaders.smokeTrail.SetActive(false);
		// Six bombs are made up front, all inactive, without a parent, and tagged Missile like the
		// player's missile.
		invaders.bombs = new GameObject[6];
		for (int i = 0; i < invaders.bombs.Length; i++)
			invaders.bombs[i] = Weightless(Solid(Make("Bomb", null, Vector3.zero, typeof(BombControl), typeof(Renderer), typeof(Rigidbody), typeof(BoxCollider)), new Vector3(0.6f, 1.5f, 0.6f), false, "Missile"), false);
		invaders.bombMaterial = new Material();
		invaders.RestartGameListener = Listener("RestartGameListener", false);

		var bunkers = game.GetComponent<BunkerManager>();
		bunkers.bunkerTexture = new Texture2D(40, 30);
		// Fills 40 × 30 = 1200 opaque white pixels. Splat treats alpha 0 as already clear, so it
		// finds every spot of a fresh bunker solid.
		var solid = new Color[40 * 30];
		for (int i = 0; i < solid.Length; i++)
			solid[i] = Color.white;
		bunkers.bunkerTexture.SetPixels(solid);
		bunkers.bunkers = new GameObject[4];
		for (int i = 0; i < bunkers.bunkers.Length; i++)
		{
			// The collider starts just beyond the plane the missiles fly in, so a missile's ray along z meets its face.
			bunkers.bunkers[i] = Solid(Make("Bunker", null, new Vector3(0, 14, 0.6f), typeof(BunkerControl), typeof(BoxCollider), typeof(Renderer)), new Vector3(8, 6, 1), true);
			bunkers.bunkers[i].GetComponent<BunkerControl>().id = i;
		}

		// The UFO starts inactive near the top, at y 64, below the Top box at y 72. Its score
		// label starts inactive too.
		var ufo = Solid(Make("UFO", null, new Vector3(0, 64, 0), typeof(UFOControl), typeof(AudioSource), typeof(Renderer), typeof(BoxCollider)), new Vector3(6, 3, 2));
		ufo.GetComponent<UFOControl>().ufoScoreText = Label("UFOScore", canvas, "", false);
		ufo.SetActive(false);
		game.GetComponent<UFOManager>().ufo = ufo.transform;

		var explosions = game.GetComponent<ExplosionManager>();
		explosions.invaderExplosionPrefab = Make("InvaderExplosion", prefabs.transform, Vector3.zero, typeof(Light), typeof(LightFade));
		// The sparks are a child of the invader explosion, so each copy of that explosion gets its
		// own sparks.
		Explosion("ExplosionSparks", explosions.invaderExplosionPrefab.transform, 1);
		explosions.dudExplosionPrefab = Explosion("DudExplosion", prefabs.transform, 0.5f);
		explosions.bombExplosionPrefab = Explosion("BombExplosion", prefabs.transform, 0.75f);
		explosions.bunkerExplosionPrefab = Explosion("BunkerExplosion", prefabs.transform, 1.5f);

		// A trigger 80 wide spanning y 7 to 9.
		Solid(Make("LandingZone", null, new Vector3(0, 8, 0), typeof(BoxCollider), typeof(LandingZone)), new Vector3(80, 2, 10), true);
		// Spans y -2 to 0, so its top face is the floor at y 0.
		Solid(Make("Ground", null, new Vector3(0, -1, 0), typeof(BoxCollider)), new Vector3(200, 2, 10)).layer = LayerMask.NameToLayer("Ground");
		// Spans y 71 to 73, closing off the top of the play area.
		Solid(Make("Top", null, new Vector3(0, 72, 0), typeof(BoxCollider)), new Vector3(200, 2, 10));
		// A trigger 400 × 80 × 20, centred 150 behind the play plane along z.
		var field = Solid(Make("AsteroidField", null, new Vector3(0, 35, 150), typeof(BoxCollider), typeof(AsteroidControl)), new Vector3(400, 80, 20), true).GetComponent<AsteroidControl>();
		field.asteroids = new Transform[4];
		for (int i = 0; i < field.asteroids.Length; i++)
			field.asteroids[i] = Weightless(Make("Asteroid", null, new Vector3(0, 35, 150), typeof(MeshFilter), typeof(Rigidbody), typeof(AsteroidNumber), typeof(BoxCollider)), false).transform;
		field.asteroidMeshes = new[] { new Mesh(), new Mesh(), new Mesh() };
		// Switched off last. Every prefab under this object is now inactive in the hierarchy,
		// whatever its own flag, while copies made from them have no parent and keep their own
		// flag.
		prefabs.SetActive(false);
	}
}
