/*
 * Drives one invader. It keeps its grid position and type, and reports boundary contacts, missile
 * hits and ground hits to InvaderManager.use. It shows explosions through ExplosionManager.use.
 */
using UnityEngine;

[System.Serializable]
public class InvaderControl : MonoBehaviour
{
	private int idX;
	
	private int idY;
	
	private int idType;
	
	/// <summary>
	/// These ids are passed back to RemoveInvader and HitGround to identify this invader.
	/// </summary>
	public virtual void SetID(int x, int y, int type)
	{
		idX = x;
		idY = y;
		idType = type;
	}
	
	public virtual void Setup()
	{
		gameObject.layer = LayerMask.NameToLayer("Invader");
		transform.rotation = Quaternion.identity;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Boundary"))
			InvaderManager.use.ReverseMovement();
	}
	
	public virtual void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("Missile"))
		{
			// A hit can be a dud only while no invader is falling, and then with probability
			// dudChance; a dud is still removed, but flagged.
			bool dud = !InvaderManager.use.invaderFalling;
			if (dud)
				dud = Random.value < InvaderManager.use.dudChance;
			ExplosionManager.use.Explode((!dud ? ExplosionType.Invader : ExplosionType.Dud), transform.position);
			InvaderManager.use.RemoveInvader(idX, idY, idType, dud);
		}
		else
		{
			// Other collisions count only after the invader has left the layer that Setup assigns.
			if (gameObject.layer == LayerMask.NameToLayer("Invader"))
				return;
			ExplosionManager.use.Explode(ExplosionType.Invader, transform.position);
			InvaderManager.use.HitGround(idX, idY, idType);
		}
	}
	
	public virtual void Main()
	{
	}
}
