/*
 * Runs one play session: Start loads the saved high score, publishes the instance through the
 * static use field, places the two boundary triggers just outside the playfield and shows one icon
 * per extra life. Update polls listener GameObjects that other code activates; it starts the game
 * or reloads the scene. BeginGame lays out bunkers and invaders, then brings in the player and
 * starts the UFO loop. A death runs ExplodePlayer, SubtractLife, then StartPlayer or GameOver. A
 * cleared wave runs NextLevel, which scrolls this object 640 units along z and respawns everything
 * midway.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	public PlayerControl player;
	
	public GameObject playerExplosion;
	
	/// <summary>
	/// Lives beyond the current one, each shown as an icon; a value below zero means game over.
	/// </summary>
	public int extraLives;
	
	public int bonusLifeScore;
	
	/// <summary>
	/// The playfield is centred on x = 0, so its edges are at plus and minus half this width.
	/// </summary>
	public float playfieldWidth;
	
	/// <summary>
	/// Index 0 is the left trigger and index 1 the right trigger.
	/// </summary>
	public GameObject[] boundaryTriggers;
	
	public Transform canvas;
	
	public Text scoreText;
	
	public Text highScoreText;
	
	public Text pauseText;
	
	public Text gameOverText;
	
	public GameObject extraLifeIcon;
	
	public Image flareImage;
	
	public AudioSource extraLifeAudio;
	
	public AudioSource nextLevelAudio;
	
	[System.NonSerialized]
	public static int score;
	
	private int highScore;
	
	private int triggerIndex;
	
	private System.Collections.Generic.List<GameObject> lifeIcons;
	
	private bool gotBonusLife;
	
	private bool paused;
	
	private bool m_levelInProgress;
	
	private bool m_didSwitchover;
	
	/// <summary>
	/// True from a death or the end of a wave until StartPlayer brings the player back.
	/// </summary>
	private bool m_playerHalt;
	
	[System.NonSerialized]
	public static GameManager use;
	
	public GameObject gameoverListener;
	
	public GameObject beginGameListener;
	
	public GameObject scoreListener;
	
	public GameObject ResetGameAndScoreListener;
	
	public GameManager()
	{
		extraLives = 2;
		bonusLifeScore = 1500;
		playfieldWidth = 61.25f;
	}
	
	public virtual System.Collections.IEnumerator Start()
	{
		gameOverText.text = string.Empty;
		// Normal time, whatever the title set or a reload while paused left.
		Time.timeScale = 1;
		highScore = PlayerPrefs.GetInt("HighScore", 0);
		use = this;
		GetComponent<InvaderManager>().Setup(player.transform);
		Vector3 position = boundaryTriggers[0].transform.position;
		// Puts the trigger's inner face 2 units past the playfield edge: with width 61.25 and a
		// collider 2 wide, x = -30.625 - 1 - 2 = -33.625.
		position.x = -(playfieldWidth / 2) - boundaryTriggers[0].GetComponent<BoxCollider>().size.x / 2 - 2;
		boundaryTriggers[0].transform.position = position;
		position = boundaryTriggers[1].transform.position;
		position.x = playfieldWidth / 2 + boundaryTriggers[1].GetComponent<BoxCollider>().size.x / 2 + 2;
		boundaryTriggers[1].transform.position = position;
		lifeIcons = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < extraLives; i++)
			AddLifeIcon();
		player.SetBoundaries(playfieldWidth);
		player.gameObject.SetActive(false);
		// Adding zero only draws the score and high score texts.
		AddScore(0);
		m_levelInProgress = true;
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual void BeginGame()
	{
		StartCoroutine(InitializeGame());
	}
	
	public virtual System.Collections.IEnumerator InitializeGame()
	{
		GetComponent<BunkerManager>().Setup(playfieldWidth);
		GetComponent<InvaderManager>().SetInvaderContainerPosition(playfieldWidth);
		// Waits until the invaders are started before the player is scheduled 1.5 seconds later.
		yield return StartCoroutine(GetComponent<InvaderManager>().StartInvaders(true, 0f));
		StartCoroutine(StartPlayer(1.5f));
		StartCoroutine(GetComponent<UFOManager>().UFOLoop());
	}
	
	public virtual void InitializeBoundaryTriggers()
	{
		// Only one trigger is live at a time, starting with the right one; triggerIndex records
		// which one for FlipBoundaryTriggers.
		boundaryTriggers[0].SetActive(false);
		boundaryTriggers[1].SetActive(true);
		triggerIndex = 1;
	}
	
	public virtual void FlipBoundaryTriggers()
	{
		boundaryTriggers[triggerIndex].SetActive(false);
		// Toggles between 0 and 1.
		triggerIndex = 1 - triggerIndex;
		boundaryTriggers[triggerIndex].SetActive(true);
	}
	
	public virtual System.Collections.IEnumerator StartPlayer(float waitTime)
	{
		Vector3 position = player.transform.position;
		position.x = -(playfieldWidth / 2);
		player.transform.position = position;
		yield return new WaitForSeconds(waitTime);
		player.gameObject.SetActive(true);
		playerExplosion.SetActive(false);
		player.canMove = true;
		player.canFire = true;
		GetComponent<InvaderManager>().invadersCanMove = true;
		m_playerHalt = false;
	}
	
	public virtual System.Collections.IEnumerator NextLevel()
	{
		m_playerHalt = true;
		m_levelInProgress = false;
		// Waits until the player is alive, no invader is falling and no bombs remain.
		while (!player.canMove || (GetComponent<InvaderManager>().invaderFalling || GetComponent<InvaderManager>().bombCount > 0))
			yield return null;
		GetComponent<InvaderManager>().invadersCanMove = false;
		player.canFire = false;
		yield return new WaitForSeconds(1.5f);
		nextLevelAudio.Play();
		GetComponent<InvaderManager>().LowerStartHeight();
		float t = 0;
		float startPos = transform.position.z;
		while (t < 1f)
		{
			// t rises by 0.3 per second, so the scroll takes about 3.3 seconds, eased by
			// SmoothStep.
			t += Time.deltaTime * 0.3f;
			Vector3 position = transform.position;
			position.z = startPos + Mathf.Lerp(0, 640, Mathf.SmoothStep(0, 1f, t));
			transform.position = position;
			// Runs once per scroll, about 1.3 seconds in. At t = 0.4 SmoothStep gives 0.352, so z
			// is startPos + 225. Lowering startPos by 640 moves the object back 640 units. The
			// scroll then finishes at the original z, with the new wave in place.
			if (t > 0.4f && !m_didSwitchover)
			{
				m_didSwitchover = true;
				player.canMove = false;
				player.gameObject.SetActive(false);
				StartCoroutine(StartPlayer(2.25f));
				GetComponent<InvaderManager>().SetInvaderContainerPosition(playfieldWidth);
				StartCoroutine(GetComponent<InvaderManager>().StartInvaders(false, 1f));
				GetComponent<BunkerManager>().SetBunkers();
				startPos -= 640;
			}
			yield return null;
		}
		// Cleared so the next level can switch over again.
		m_didSwitchover = false;
		m_levelInProgress = true;
	}
	
	public virtual void AddScore(int points)
	{
		score += points;
		if (score > highScore)
			highScore = score;
		scoreText.text = "Score   " + score;
		highScoreText.text = "High   " + highScore;
		// gotBonusLife is an instance field, so at most one bonus life is given per scene load.
		if (score >= bonusLifeScore && !gotBonusLife)
		{
			gotBonusLife = true;
			StartCoroutine(ExtraLife());
		}
	}
	
	public virtual System.Collections.IEnumerator ExtraLife()
	{
		extraLives++;
		AddLifeIcon();
		extraLifeAudio.Play();
		flareImage.gameObject.SetActive(true);
		// The flare is centred on the newly added icon.
		SetIconPos(flareImage.GetComponent<RectTransform>(), lifeIcons.Count - 1);
		float t = 1f;
		while (t > 0)
		{
			// Shrinks from 1.25 scale to zero over 2 seconds while turning 50 degrees per second.
			t -= Time.deltaTime * 0.5f;
			flareImage.transform.Rotate(Vector3.forward * Time.deltaTime * 50f);
			flareImage.transform.localScale = new Vector3(t * 1.25f, t * 1.25f, 1f);
			yield return null;
		}
		flareImage.gameObject.SetActive(false);
	}
	
	public virtual void AddLifeIcon()
	{
		lifeIcons.Add(Instantiate(extraLifeIcon));
		int index = lifeIcons.Count - 1;
		lifeIcons[index].transform.SetParent(canvas, false);
		SetIconPos(lifeIcons[index].GetComponent<RectTransform>(), index);
	}
	
	public virtual void SetIconPos(RectTransform rectTransform, int i)
	{
		// Icons sit 26 units apart from x = 24; index 2 lands at 76.
		rectTransform.anchoredPosition = new Vector2(24 + i * 26, 19);
	}
	
	public virtual void ExplodePlayer()
	{
		player.gameObject.SetActive(false);
		player.canMove = false;
		m_playerHalt = true;
		playerExplosion.transform.position = player.transform.position;
		playerExplosion.SetActive(true);
		GetComponent<InvaderManager>().invadersCanMove = false;
		StartCoroutine(GetComponent<CameraShake>().Shake());
		StartCoroutine(SubtractLife());
	}
	
	public virtual System.Collections.IEnumerator SubtractLife()
	{
		if (lifeIcons.Count > 0)
		{
			// The icon goes at once, but the life is only counted after the 3 second pause.
			Destroy(lifeIcons[lifeIcons.Count - 1]);
			lifeIcons.RemoveAt(lifeIcons.Count - 1);
		}
		yield return new WaitForSeconds(3f);
		// With no extra lives left, the count drops to -1 and the game ends.
		if (--extraLives < 0)
			StartCoroutine(GameOver(0));
		else
		{
			// canMove is restored even between waves, because NextLevel waits for it; NextLevel's
			// switchover then brings the player back.
			player.canMove = true;
			if (m_levelInProgress)
			{
				StartCoroutine(StartPlayer(0));
				StartCoroutine(GetComponent<InvaderManager>().BombControl(0.5f));
			}
		}
	}
	
	public virtual System.Collections.IEnumerator GameOver(float delay)
	{
		player.gameObject.SetActive(false);
		// The high score is written to PlayerPrefs only here.
		PlayerPrefs.SetInt("HighScore", highScore);
		// Restores normal time so the waits below run even if the game was paused.
		Time.timeScale = 1;
		yield return new WaitForSeconds(delay);
		gameOverText.gameObject.SetActive(true);
		gameOverText.text = string.Empty;
		string message = "Game Over";
		for (int i = 0; i < message.Length; i++)
		{
			// Reveals one letter every 0.15 seconds, each followed by a space.
			gameOverText.text += message[i] + " ";
			yield return new WaitForSeconds(0.15f);
		}
		gameoverListener.SetActive(true);
		yield return new WaitForSeconds(2f);
	}
	
	public virtual void Update()
	{
		// Exposes the score to other objects through this object's name.
		scoreListener.name = string.Empty + score;
		if (Input.GetButtonDown("Reset"))
			Application.LoadLevel("MainGame");
		if (Input.GetButtonDown("Pause"))
		{
			paused = !paused;
			pauseText.gameObject.SetActive(paused);
			// Game time stands still while paused.
			Time.timeScale = paused ? 0 : 1;
		}
		if (beginGameListener.gameObject.active)
		{
			// Deactivated first so that BeginGame runs once per activation.
			beginGameListener.SetActive(false);
			BeginGame();
		}
		if (ResetGameAndScoreListener.active)
		{
			// The static score must be zeroed by hand, because it outlives the reload.
			score = 0;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	public virtual void Main()
	{
	}
	
	public bool levelInProgress
	{
		get { return m_levelInProgress; }
	}
	
	public bool didSwitchover
	{
		get { return m_didSwitchover; }
	}
	
	public bool playerHalt
	{
		get { return m_playerHalt; }
	}
}
