/*
 * Runs the grid of invaders. Setup builds and hides every invader once.
 * SetInvaderContainerPosition and StartInvaders place and reveal them for each wave. Update then
 * slides the container sideways, and ReverseMovement with MoveInvadersDown steps it down at each
 * edge. RemoveInvader tracks how many invaders remain in the wave and in each column, and speeds
 * up movement, animation and bombing as that count falls. BombControl drops bombs from the lowest
 * live invader of an active column, and other scripts reach the instance through the static use
 * field that Setup assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class InvaderManager : MonoBehaviour
{
	public int columns = 11;
	public float startHeight = 57.3f;
	public float minHeight = 36.3f;
	public Vector2 spacing = new Vector2(5, 6);
	public float initialSpeed = 1.6f;
	public float speedup = 1.625f;
	public Invader[] invaderInfo;
	public Transform invaderContainer;
	public AudioSource invaderAudio;
	public AudioSource landedAudio;
	public float dudChance = 0.15f;
	public GameObject smokeTrail;
	public GameObject[] bombs;
	public Material bombMaterial;
	public float bombSpeed = 25;
	public float accurateBombChance = 0.42f;
	Transform playerTransform;
	/// <summary>
	/// Indexed [column, row], where row 0 is the top row, since StartInvaders places row y at local
	/// height -y * spacing.y.
	/// </summary>
	GameObject[,] invaders;
	Material[] invaderMaterials;
	/// <summary>
	/// +1 moves the container right and -1 moves it left; ReverseMovement flips it.
	/// </summary>
	int direction;
	float animateTimer;
	float animateInterval;
	int invaderCount;
	/// <summary>
	/// The invaderCount at which the next speed-up fires; each speed-up resets it to 60% of the
	/// current count.
	/// </summary>
	int speedupCount;
	float speed;
	int pitchCount;
	int animFrame;
	int bombAnimFrame;
	bool landed;
	Material sharedBombMaterial;

	int rows;
	/// <summary>
	/// Columns that still hold at least one invader, so bombs never come from an empty column;
	/// columnCount holds the per-column tally that decides removal.
	/// </summary>
	List<int> activeColumns;
	int activeLayer;
	/// <summary>
	/// Removed invaders are moved to this layer, which is how GetLowest tells dead from live ones.
	/// </summary>
	int inactiveLayer;
	int[] columnCount;
	int bombIndex;
	bool twoBombs;

	bool m_invaderFalling;
	public bool invaderFalling { get { return m_invaderFalling; } }

	bool canMove;
	public bool invadersCanMove { get { return canMove; } set { canMove = value; } }

	/// <summary>
	/// Bombs currently in flight; each DropBomb adds one at launch and takes it off once its bomb
	/// is deactivated.
	/// </summary>
	int m_bombCount;
	public int bombCount { get { return m_bombCount; } }

	[System.NonSerialized]
	public static InvaderManager use;

	public GameObject RestartGameListener;

	public virtual void Setup(Transform playerTransform)
	{
		use = this;
		this.playerTransform = playerTransform;

		// Each type's material is copied so that Update can shift texture offsets on the copy,
		// animating every invader of that type with one assignment and leaving the asset
		// untouched.
		invaderMaterials = new Material[invaderInfo.Length];
		rows = 0;

		for (var i = 0; i < invaderInfo.Length; i++)
		{
			rows += invaderInfo[i].rows;
			invaderMaterials[i] = Object.Instantiate(invaderInfo[i].material);
		}

		invaders = new GameObject[columns, rows];

		// All bombs share one copied material, so AnimateBombs animates them all at once.
		sharedBombMaterial = Object.Instantiate(bombMaterial);
		for (var i = 0; i < bombs.Length; i++)
			bombs[i].GetComponent<Renderer>().sharedMaterial = sharedBombMaterial;

		
		int invaderIndex = 0;
		int typeRowCount = 0;
		// Types fill rows top-down in invaderInfo order; for example, row counts 1, 2, 2 give row
		// 0 type 0, rows 1-2 type 1 and rows 3-4 type 2.
		for (int y = 0; y < rows; y++)
		{
			for (int x = 0; x < columns; x++)
			{
				invaders[x, y] = Object.Instantiate(invaderInfo[invaderIndex].prefab);
				invaders[x, y].GetComponent<InvaderControl>().SetID(x, y, invaderIndex);
				invaders[x, y].GetComponent<Renderer>().sharedMaterial = invaderMaterials[invaderIndex];
				invaders[x, y].transform.SetParent(invaderContainer, false);
				invaders[x, y].SetActive(false);
			}
			if (++typeRowCount == invaderInfo[invaderIndex].rows)
			{
				invaderIndex++;
				typeRowCount = 0;
			}
		}

		// Flips the bomb frame every 0.1 s for the rest of the object's life, independent of the
		// invader animation.
		InvokeRepeating("AnimateBombs", 0.1f, 0.1f);

		activeColumns = new List<int>(columns);
		columnCount = new int[columns];

		inactiveLayer = LayerMask.NameToLayer("Ground");
    
	}

	public virtual void SetInvaderContainerPosition(float width)
	{
		var position = invaderContainer.position;
		// Shifts the container so that column 0 sits at the left edge of a playfield centred on x
		// = 0; for example, width 60 puts it at x = -30.
		position.x = -(width / 2);
		invaderContainer.position = position;
		position = invaderContainer.position;
		position.y = startHeight;
		invaderContainer.position = position;
	}

	public virtual IEnumerator StartInvaders(bool startAnim, float delay)
	{
		// Bunkers are only set up while the start height is more than 6 units above minHeight.
		if (startHeight > minHeight + 6)
			GetComponent<BunkerManager>().SetBunkers();
		else
			GetComponent<BunkerManager>().DisableBunkers();
			
		canMove = false;
		m_invaderFalling = false;

		// Invaders are revealed from the bottom row up, one every 0.01 s when startAnim is set.
		for (int y = invaders.GetLength(1) - 1; y >= 0; y--)
		{
			for (int x = 0; x < invaders.GetLength(0); x++)
			{
				invaders[x, y].SetActive(true);
				invaders[x, y].GetComponent<InvaderControl>().Setup();
				invaders[x, y].transform.localPosition = new Vector3(x * spacing.x, -y * spacing.y, 0);
				if (startAnim)
					yield return new WaitForSeconds(0.01f);
			}
		}

		invaderCount = invaders.GetLength(0) * invaders.GetLength(1);
		// For example, 55 invaders give a first threshold of (int)(55 * 0.6) = 33.
		speedupCount = (int)(invaderCount * 0.6f);
		direction = 1;
    
		GameManager.use.InitializeBoundaryTriggers();

		for (int i = 0; i < columns; i++)
		{
			activeColumns.Add(i);
			columnCount[i] = rows;
		}

		yield return new WaitForSeconds(delay);

		// Movement and the speed, animation and pitch counters reset only after the delay; bombing
		// starts 2.5 s later still.
		canMove = true;
		m_bombCount = 0;
		animateInterval = 0.95f;
		animateTimer = animateInterval;
		speed = initialSpeed;
		pitchCount = 0;
		animFrame = 0;

		StartCoroutine(BombControl(2.5f));
	}

	public virtual IEnumerator BombControl(float startDelay)
	{
		yield return new WaitForSeconds(startDelay);
		// Each DropBomb waits until its bomb is gone, so the next drop happens only after the
		// previous one ends. In two-bomb mode the first bomb is not awaited, giving a pair per
		// cycle.
		while (!GameManager.use.playerHalt)
		{
			if (twoBombs)
			{
				StartCoroutine(DropBomb(0.1f));
				yield return StartCoroutine(DropBomb(0.65f));
			}
			else
				yield return StartCoroutine(DropBomb(0.1f));
		}
	}

	public virtual IEnumerator DropBomb(float delay)
	{
		yield return new WaitForSeconds(delay);

		if (invaderCount == 0) yield break;

		int column;

		// Aimed drop: choose the active column whose lowest live invader is nearest the player
		// horizontally, with 99999 as a starting distance that any real column beats.
		if (Random.value < accurateBombChance)
		{
			column = 0;
			float closestDistance = 99999;
			for (int x = 0; x < activeColumns.Count; x++) {
				float thisDistance = Mathf.Abs(invaders[activeColumns[x], GetLowest(activeColumns[x])].transform.position.x - playerTransform.position.x);
				if (thisDistance < closestDistance) {
					closestDistance = thisDistance;
					column = activeColumns[x];
				}
			}
		}
		else
			column = activeColumns[Random.Range(0, activeColumns.Count)];

		int row = GetLowest(column);
		
		bombIndex = ++bombIndex % bombs.Length;
		// Another DropBomb can move bombIndex on while this one waits, so it keeps its own bomb.
		GameObject bomb = bombs[bombIndex];
	
		bombs[bombIndex].SetActive(true);
		// The bomb appears 3 units below the invader; only the vertical velocity is overwritten.
		bombs[bombIndex].transform.position = invaders[column, row].transform.position - Vector3.up * 3;	
		var velocity = bombs[bombIndex].GetComponent<Rigidbody>().velocity;
		velocity.y = -bombSpeed;
		bombs[bombIndex].GetComponent<Rigidbody>().velocity = velocity;
		m_bombCount++;

		while (bomb.activeInHierarchy)
			yield return null;

		m_bombCount--;

	}

	public virtual int GetLowest(int x)
	{
		// Scans from the bottom row upward and returns the first row whose invader is not on the
		// inactive layer. Row 0 is returned when no lower row qualifies.
		for (int y = rows - 1; y > 0; y--)
		{
			if (invaders[x, y].layer != inactiveLayer)
				return y;
		}
		return 0;
	}

	public virtual void AnimateBombs()
	{
		bombAnimFrame = 1 - bombAnimFrame;
		// Moves the texture by half its width, switching between its left and right halves.
		sharedBombMaterial.mainTextureOffset = new Vector2(bombAnimFrame * 0.5f, 0);

	}

	public virtual void Update()
	{
		if (!canMove)
			return;

		invaderContainer.Translate(Vector3.right * speed * direction * Time.deltaTime);

		animateTimer += Time.deltaTime;
		if (animateTimer > animateInterval)
		{
			animateTimer = 0;
			// pitchCount cycles 1, 2, 3, 0, so the step sound plays at pitch 0.9, 0.8, 0.7, then
			// 1.0.
			pitchCount = ++pitchCount % 4;
			invaderAudio.pitch = 1 - pitchCount * 0.1f;
			invaderAudio.Play();
			animFrame = 1 - animFrame;
			for (var i = 0; i < invaderMaterials.Length; i++)
				invaderMaterials[i].mainTextureOffset = new Vector2(animFrame * 0.5f, 0);
		}

		if (invaderCount <= 0)
			RestartGameListener.SetActive(true);
	}

	public virtual void ReverseMovement()
	{
		if (!canMove)
			return;

		direction = -direction;
    	GameManager.use.FlipBoundaryTriggers();
		StartCoroutine(MoveInvadersDown());
	}

	public virtual IEnumerator MoveInvadersDown()
	{
		// Sideways movement stops while the container drops half a row, 3 units with the default
		// spacing.
		canMove = false;

		var startPos = invaderContainer.position.y;
		var endPos = startPos - spacing.y * 0.5f;

		float t = 0;
		while (t < 1)
		{
			yield return null;
			// The drop speeds up along with the march; at the initial speed of 1.6, t reaches 1 in
			// about 0.5 s. Lerp clamps t, so the last step lands exactly on endPos.
			t += Time.deltaTime * speed * 1.26f;
			var y = Mathf.Lerp(startPos, endPos, t);
			var position = this.invaderContainer.position;
			position.y = y;
			this.invaderContainer.position = position;
		}

		while (GameManager.use.playerHalt)
			yield return null;
        
		// Once Landed has run, movement stays off. Otherwise the timer is primed so the next
		// Update plays a step at once.
		if (!landed)
		{
			canMove = true;
			animateTimer = animateInterval;
		}
	}

	public virtual IEnumerator Landed()
	{
		// Setting landed stops MoveInvadersDown from turning movement back on.
		landed = true;
		canMove = false;
		landedAudio.Play();
		StartCoroutine(GameManager.use.GameOver(1f));
		yield break;
	}

	public virtual void RemoveInvader(int x, int y, int type, bool fall)
	{
        
		if (fall)
			InvaderFall(invaders[x, y], type);
		else
		{
			invaders[x, y].layer = inactiveLayer;
			invaders[x, y].SetActive(false);
		}

		GameManager.use.AddScore(invaderInfo[type].points);
		// With 55 invaders, reaching 33 turns on pairs of bombs, sets the next threshold to 19,
		// cuts the frame interval from 0.95 to about 0.63 and raises the speed from 1.6 to 2.6.
		if (--invaderCount <= speedupCount)
		{
			twoBombs = true;
			speedupCount = (int)(invaderCount * 0.6f);
			animateInterval *= 0.66f;
			speed *= speedup;
		}

		// The last invader of the wave starts the change to the next one.
		if (invaderCount == 0)
			StartCoroutine(GameManager.use.NextLevel());

		// Once a column empties, it is dropped from activeColumns so DropBomb stops choosing it.
		if (--columnCount[x] == 0)
			activeColumns.RemoveAt(activeColumns.IndexOf(x));
	}

	public virtual void InvaderFall(GameObject invader, int type)
	{
		// Only one smoke trail exists; it is parented to the falling invader, and invaderFalling
		// stays true until DetachSmoke ends.
		m_invaderFalling = true;
		smokeTrail.transform.position = invader.transform.position + Vector3.forward * 0.1f;
		smokeTrail.transform.SetParent(invader.transform, true);
		smokeTrail.SetActive(true);
		smokeTrail.GetComponent<AudioSource>().Play();
		invader.GetComponent<Renderer>().sharedMaterial = invaderInfo[type].destroyedMaterial;
		invader.layer = inactiveLayer;
		// A z turn of 135 to 225 degrees leaves local up within 45 degrees of world down, so the
		// relative force below pushes the invader mostly downward.
		invader.transform.Rotate(-5, 0, Random.Range(135f, 225f));
		invader.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		invader.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * 25, ForceMode.VelocityChange);

	}

	public virtual void HitGround(int x, int y, int type)
	{
		// Restores the normal material replaced by InvaderFall, so the object looks right when the
		// next wave reuses it.
		invaders[x, y].GetComponent<Renderer>().sharedMaterial = invaderMaterials[type];
		StartCoroutine(DetachSmoke());
		invaders[x, y].SetActive(false);
	}

	public virtual IEnumerator DetachSmoke()
	{
		smokeTrail.GetComponent<ParticleSystem>().Stop();
		smokeTrail.transform.parent = null;
		// Emission has stopped, so waiting one particle lifetime lets the particles already
		// emitted fade before the trail is hidden.
		yield return new WaitForSeconds(smokeTrail.GetComponent<ParticleSystem>().startLifetime);
		smokeTrail.SetActive(false);
		m_invaderFalling = false;

	}

	public virtual void LowerStartHeight()
	{
		// Each call lowers the start by half a row, down to minHeight; with the defaults it goes
		// 57.3, 54.3 and so on, reaching 36.3 after seven calls, with bunkers dropped once it
		// falls to 42.3 or below.
		startHeight = Mathf.Max(startHeight - spacing.y * 0.5f, minHeight);
	}

}
