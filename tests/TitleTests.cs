/*
 * Drives the title and main-game scenes through scripted commands and checks what follows: the
 * title flight and music fade, picking up and flicking the coin, guiding it into the slot, the
 * hand cursor, the controls button, level streaming and the backdrop effects. Each test loads or
 * starts a scene, then alternates Run calls, which feed pointer, key, message and wait commands,
 * with asserts on scene objects fetched through Get and Find. Timings add up across Run calls, so
 * each assert reflects the total time waited since the last scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play
{
	/// <summary>
	/// Compares positions by distance instead of exact equality, since physics and interpolation
	/// leave small offsets; the default tolerance is 0.05 units and the message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
	{
		Assert.True(Vector3.Distance(expected, actual) < within, "expected " + expected + ", was " + actual);
	}

	/// <summary>
	/// Projects a world point through CoinCamera and returns it as a "mouse x y" command, so a test
	/// can put the pointer over a scene position such as the slot target.
	/// </summary>
	static string Screen(Vector3 world)
	{
		var screen = Get<Camera>("CoinCamera").WorldToScreenPoint(world);
		return "mouse " + screen.x + " " + screen.y;
	}

	[Fact]
	public void FireFliesTheTitleAwayFadesTheMusicAndLoadsMainGame()
	{
		Load("Title");
		var title = Get<TitleManager>("TitleManager");
		// One second after Fire the insert-coin text is off and the 3D title's own sound is
		// playing.
		Run("press Fire", "wait 1");
		Assert.False(title.insertCoinText.enabled);
		Assert.True(title.title3D.GetComponent<AudioSource>().isPlaying);
		// At 3.3 s in total the title should sit at its end pose, within 0.5 units and 5 degrees,
		// with the music faded out and level 1 loaded.
		Run("wait 2.3");
		Near(title.titleEndPos, title.title3D.position, 0.5f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(title.titleEndRotation), title.title3D.rotation) < 5);
		Assert.Equal(0, title.GetComponent<AudioSource>().volume);
		Assert.Equal(1, Application.loadedLevel);
		Assert.StartsWith("level: MainGame", Run("wait 0.1", "show"));
	}

	[Fact]
	public void TheCoinIsPickedUpCarriedDroppedAndFlicked()
	{
		Load("Title");
		var coin = Get<CoinControl>("Coin");
		var body = coin.GetComponent<Rigidbody>();
		Run("mouse 400 300", "send Coin OnMouseDown");
		Assert.Same(coin.pickupSound, coin.GetComponent<AudioSource>().clip);
		Assert.Same(coin.cursor.closedHand, Get<Image>("Cursor").sprite);
		Assert.True(body.isKinematic);
		// It rises a step a frame, not all at once.
		Assert.True(coin.transform.position.y < 1);
		// At 0.3 s the coin is still on its way up, above 2 but not yet past the first target
		// height.
		Run("wait 0.3");
		Assert.InRange(coin.transform.position.y, 2, coin.pickupTargetHeight1);
		Run("wait 0.5");
		Near(coin.cursor.GetWorldPosition(coin.pickupTargetHeight2), coin.transform.position);
		Assert.True(Quaternion.Angle(Quaternion.Euler(coin.pickupTargetRotation), coin.transform.rotation) < 1);
		// A pointer move while the coin is held carries it along within a single short wait.
		Run("mouse 500 350", "wait 0.05");
		Near(coin.cursor.GetWorldPosition(coin.pickupTargetHeight2), coin.transform.position);

		// Letting go hands the coin back to physics: no longer kinematic, open hand, falling.
		Run("send Coin OnMouseUp", "wait 0.2");
		Assert.False(body.isKinematic);
		Assert.Same(coin.cursor.openHand, Get<Image>("Cursor").sprite);
		Assert.True(body.velocity.y < 0);

		// Pressing F while holding flicks the coin upward faster than 4 units a second and plays
		// the coin sound.
		Run("send Coin OnMouseDown", "wait 0.5", "key F", "wait 0.02");
		Assert.False(body.isKinematic);
		Assert.Same(coin.coinSound, coin.GetComponent<AudioSource>().clip);
		Assert.True(body.velocity.y > 4);

		// Moving the pointer off the left edge of the screen also releases a held coin.
		Run("send Coin OnMouseDown", "wait 0.5", "mouse -5 300", "wait 0.02");
		Assert.False(body.isKinematic);
	}

	[Fact]
	public void ACoinFallingIntoTheSlotIsGuidedInAndStartsTheGame()
	{
		Load("Title");
		var helper = Get<CoinSlotHelper>("SlotHelper");
		var coin = Get<CoinControl>("Coin");
		Run(Screen(helper.targetPosition), "send Coin OnMouseDown", "send SlotHelper OnTriggerEnter Coin", "wait 1");
		// Ignored while the coin is being lifted.
		Assert.Equal(Quaternion.Euler(coin.pickupTargetRotation), coin.transform.rotation);

		// The pointer is offset by 0.4 and 0.3 from the slot target before release, so the
		// centring seen below comes from the slot helper and not from where the coin was dropped.
		Run(Screen(helper.targetPosition + new Vector3(0.4f, 0, 0.3f)), "wait 0.05", "send Coin OnMouseUp", "wait 0.05", "send SlotHelper OnTriggerEnter Coin", "wait 0.5");
		Assert.True(coin.transform.position.y < helper.targetPosition.y);
		Near(new Vector3(helper.targetPosition.x, coin.transform.position.y, helper.targetPosition.z), coin.transform.position);
		Assert.True(Quaternion.Angle(Quaternion.Euler(helper.targetRotation), coin.transform.rotation) < 1);

		var title = Get<TitleManager>("TitleManager");
		// The insert-coin text is on at 0.4 s and off at 0.6 s after the coin reaches the slot,
		// and MainGame is loaded about 4 s after that.
		Run("send Slot OnTriggerEnter Coin", "wait 0.4");
		Assert.True(Get<AudioSource>("Slot").isPlaying);
		Assert.True(title.insertCoinText.enabled);
		Run("wait 0.2");
		Assert.False(title.insertCoinText.enabled);
		Assert.StartsWith("level: MainGame", Run("wait 3.4", "show"));

		// A coin let go over the slot before the pickup ends is guided in too.
		Load("Title");
		helper = Get<CoinSlotHelper>("SlotHelper");
		coin = Get<CoinControl>("Coin");
		// Releasing at 0.65 s catches the coin mid-pickup, so its position is checked with the
		// looser 0.5 tolerance.
		Run(Screen(helper.targetPosition), "send Coin OnMouseDown", "wait 0.65", "send Coin OnMouseUp", "send SlotHelper OnTriggerEnter Coin", "wait 0.5");
		Assert.True(coin.transform.position.y < helper.targetPosition.y);
		Near(new Vector3(helper.targetPosition.x, coin.transform.position.y, helper.targetPosition.z), coin.transform.position, 0.5f);
		// Once the coin is through, the slot lets go of it: it can be taken up again.
		Run("mouse 400 300", "send Coin OnMouseDown", "wait 1");
		Near(coin.cursor.GetWorldPosition(coin.pickupTargetHeight2), coin.transform.position);
	}

	[Fact]
	public void TheHandFollowsThePointerShowsInTheCoinViewAndTints()
	{
		Load("Title");
		var hand = Get<Image>("Cursor");
		var cursor = Get<CursorControl>("Cursor");
		// Inside the coin view the hand image follows the pointer and the system cursor is hidden;
		// at x 900 the hand is hidden and the system cursor comes back.
		Run("mouse 120 80", "wait 0.02");
		Assert.Equal(new Vector2(120, 80), Get<RectTransform>("Cursor").anchoredPosition);
		Assert.True(hand.enabled);
		Assert.False(UnityEngine.Cursor.visible);
		Run("mouse 900 80", "wait 0.02");
		Assert.False(hand.enabled);
		Assert.True(UnityEngine.Cursor.visible);

		Run("send Button OnMouseOver");
		Assert.Equal(cursor.highlightColor, hand.color);
		Run("send Button OnMouseExit");
		Assert.Equal(cursor.defaultColor, hand.color);
		// Hovering the coin tints the hand the same way as hovering the button.
		Run("send Coin OnMouseOver");
		Assert.Equal(cursor.highlightColor, hand.color);
		Run("send Button OnMouseDown");
		Assert.Same(cursor.closedHand, hand.sprite);
		Run("send Button OnMouseUp");
		Assert.Same(cursor.openHand, hand.sprite);
	}

	[Fact]
	public void TheButtonScrollsAndFadesTheControlsTextAndStartsOverWhenPressedAgain()
	{
		Load("Title");
		var button = Get<ButtonControl>("Button");
		var controls = Get<Text>("ControlsText");
		float y = button.transform.position.y;
		// Pressing moves the button down by pushDistance, plays its sound and swaps the
		// insert-coin text for the controls text.
		Run("send Button OnMouseDown");
		Assert.True(Get<AudioSource>("Button").isPlaying);
		Assert.Equal(y - button.pushDistance, button.transform.position.y, 0.001f);
		Assert.False(Get<Text>("InsertCoin").enabled);
		Assert.True(controls.enabled);
		Run("send Button OnMouseUp", "wait 1");
		Assert.Equal(y, button.transform.position.y, 0.001f);
		Assert.Equal(1, controls.color.a);
		Assert.Equal(button.textStartPos - button.scrollSpeed * 1.5f, controls.transform.localPosition.x, 5f);

		// A second press puts the controls text back at its start position.
		Run("send Button OnMouseDown", "wait 0.02");
		Assert.Equal(button.textStartPos, controls.transform.localPosition.x, 5f);
		// After 16.5 s more the text is under half alpha but still shown; one second later it is
		// hidden and the insert-coin text returns.
		Run("wait 16.5");
		Assert.True(controls.color.a < 0.5f);
		Assert.True(controls.enabled);
		Run("wait 1");
		Assert.False(controls.enabled);
		Assert.True(Get<Text>("InsertCoin").enabled);
	}

	[Fact]
	public void AWebPlayerWaitsForEachLevelToStreamIn()
	{
		Program.Start(true);
		Time.timeScale = 1;
		// With Title only half streamed, level 0 stays loaded while the bar cover is 200 wide.
		Run("stream Title 0.5", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(200, Get<RectTransform>("BarInnerCover").sizeDelta.x);
		Run("stream Title 1", "wait 0.1", "stream MainGame 0.42", "wait 0.1");
		Assert.Contains("InsertCoin: 42 percent loaded", Run("show"));

		var title = Get<TitleManager>("TitleManager");
		// Fire while MainGame is still streaming leaves the title at (0, 8, 4); it only moves and
		// the text only reads "Insert Coin" once streaming completes.
		Run("press Fire", "wait 1");
		Assert.Equal(new Vector3(0, 8, 4), title.title3D.position);
		Run("stream MainGame 1", "wait 0.5");
		Assert.Equal("Insert Coin", title.insertCoinText.text);
		Assert.NotEqual(new Vector3(0, 8, 4), title.title3D.position);
	}

	[Fact]
	public void TheBackdropBlinksTurnsScrollsAndItsCameraRendersWithoutFog()
	{
		Program.Start(true);
		Time.timeScale = 1;
		var loading = Find("Loading");
		// The loading object is off at 0.55 s and on again at 1.05 s, so it blinks.
		Run("wait 0.55");
		Assert.False(loading.activeSelf);
		Run("wait 0.5");
		Assert.True(loading.activeSelf);

		Load("Title");
		var planet = Find("Planet").transform;
		Run("wait 2");
		Assert.InRange(Quaternion.Angle(Quaternion.identity, planet.rotation), 44, 46);
		Assert.True(RenderSettings.fog);
		// Fog is off only between the coin camera's pre-render and post-render calls.
		Run("send CoinCamera OnPreRender");
		Assert.False(RenderSettings.fog);
		Run("send CoinCamera OnPostRender");
		Assert.True(RenderSettings.fog);

		Load("MainGame");
		Get<ScrollTexture>("Starfield").scrollSpeed = 0.4f;
		Run("wait 2");
		// At speed 0.4 the offset is 0.8 after 2 s; after 3 s it is 1.2, which is expected as 0.2,
		// so the offset wraps past 1.
		Assert.Equal(0.8f, Get<Renderer>("Starfield").material.mainTextureOffset.x, 0.02f);
		Run("wait 1");
		Assert.Equal(0.2f, Get<Renderer>("Starfield").material.mainTextureOffset.x, 0.02f);
	}
}
