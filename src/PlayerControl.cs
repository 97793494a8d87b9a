/*
 * Moves the player ship sideways from CnControls input within the playfield bounds and fires
 * missiles from a pool of ten. Only one missile flies at a time: firing clears canFire, and the
 * missile sets it again when it hits something. Any collision on the ship is passed to
 * GameManager.ExplodePlayer.
 */
using UnityEngine;

[System.Serializable]
public class PlayerControl : MonoBehaviour
{
	public float moveSpeed = 14.0f;
	public GameObject missile;
	float leftBoundary;
	float rightBoundary;
	int missileIndex;
	MissileControl[] missiles;
	bool m_canMove = true;
	public bool canMove { get { return m_canMove; } set { m_canMove = value; } }
	bool m_canFire = true;
	public bool canFire { get { return m_canFire; } set { m_canFire = value; } }

	public virtual void Start()
	{
		missiles = new MissileControl[10];
		for (var i = 0; i < missiles.Length; i++)
		{
			missiles[i] = Object.Instantiate(missile).GetComponent<MissileControl>();
			missiles[i].Setup(this);
		}
		missileIndex = 0;
	}

	public virtual void SetBoundaries(float playfieldWidth)
	{
		// The playfield is centred on x = 0; for example, width 60 clamps the ship to -30..30.
		leftBoundary = -playfieldWidth / 2;
		rightBoundary = playfieldWidth / 2;
	}

    public virtual void Update()
    {

        if (!m_canMove)
            return;

        var moveAmount = CnControls.CnInputManager.GetAxis("Horizontal") * Time.deltaTime * moveSpeed;

        transform.position = new Vector3(Mathf.Clamp(transform.position.x + moveAmount, leftBoundary, rightBoundary), transform.position.y, transform.position.z);

        if (CnControls.CnInputManager.GetButtonDown("Fire")) {
            if (m_canFire) {
                FireMissile();
            }
        }

    }

	public virtual void FireMissile()
	{
		missiles[missileIndex].transform.position = transform.position;
		missiles[missileIndex].Launch();
		// Cycles through the pool, so missile 9 is followed by missile 0.
		missileIndex = ++missileIndex % missiles.Length;
		m_canFire = false;
	}

	public virtual void OnCollisionEnter()
	{
		GameManager.use.ExplodePlayer();
	}

}
