using UnityEngine;

/// <summary>
/// Spreads the bunkers across the playfield and erodes each one's own copy of the bunker texture;
/// BunkerControl reaches it through use.
/// </summary>
[System.Serializable]
public class BunkerManager : MonoBehaviour
{
	/// <summary>
	/// Each bunker's BunkerControl id is its index here.
	/// </summary>
	public GameObject[] bunkers;
	public Texture2D bunkerTexture;
	public int splatRadius = 3;
	Texture2D[] bunkerTextures;

	[System.NonSerialized]
	public static BunkerManager use;

	public int numberOfBunkers { get { return bunkers.Length; } }

	public virtual void Awake()
	{
		use = this;

		bunkerTextures = new Texture2D[bunkers.Length];
		for (var i = 0; i < bunkers.Length; i++)
		{
			bunkerTextures[i] = new Texture2D(bunkerTexture.width, bunkerTexture.height);
			bunkers[i].GetComponent<Renderer>().material.mainTexture = bunkerTextures[i];
		}
	}

	public virtual void Setup(float playfieldWidth)
	{
		// Each bunker sits in the middle of its equal share of the playfield.
		for (var i = 0; i < bunkers.Length; i++)
		{
			var position = bunkers[i].transform.position;
			position.x = -(playfieldWidth / 2) + playfieldWidth * (i + 0.5f) / bunkers.Length;
			bunkers[i].transform.position = position;
		}
	}

	public virtual void SetBunkers()
	{
		for (var i = 0; i < bunkers.Length; i++)
		{
			bunkerTextures[i].SetPixels(bunkerTexture.GetPixels());
			bunkerTextures[i].Apply();
			bunkers[i].SetActive(true);
		}
	}

	public virtual void DisableBunkers()
	{
		for (var i = 0; i < bunkers.Length; i++)
			bunkers[i].SetActive(false);
	}

	/// <summary>
	/// Clears a round spot of the bunker's texture at textureCoord. False where the spot is clear already,
	/// so a missile flies on through a hole.
	/// </summary>
	public virtual bool Splat(int id, Vector2 textureCoord)
	{
		Texture2D texture = bunkerTextures[id];
		int centreX = (int)(textureCoord.x * texture.width);
		int centreY = (int)(textureCoord.y * texture.height);
		if (texture.GetPixel(centreX, centreY).a == 0)
			return false;

		for (int y = -splatRadius; y <= splatRadius; y++)
			for (int x = -splatRadius; x <= splatRadius; x++)
				if (x * x + y * y <= splatRadius * splatRadius)
					texture.SetPixel(centreX + x, centreY + y, Color.clear);
		texture.Apply();
		return true;
	}
}
