// Stand-in for the Unity engine (UnityEngine.dll), which is the host and can't be had here:
// physics without collisions (the start reports contacts), plain renderers, sound that only says it plays,
// and a perspective camera of a fixed pixel size.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void WakeUp() { }

		// At mass 1; a plain force acts over one physics step of 0.02 s.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * 0.02f : force;
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
		/// <summary>
		/// Torque is ignored in this stub, so bodies never spin from it, unlike Unity, which
		/// applies it to the angular velocity.
		/// </summary>
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { }

		internal void Step(float deltaTime)
		{
			// A kinematic body is moved by its transform alone.
			if (isKinematic) { velocity = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * deltaTime;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * deltaTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public Collision(GameObject other) { gameObject = other; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		// Where the ray met the collider's face, 0 to 1 across x and y.
		public Vector2 textureCoord;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The nearest box of an active object along the ray, skipping "Ignore Raycast" and a box that holds the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (var go in World.objects)
			{
				// Only BoxColliders are tested in this stub, so other collider types are never
				// hit, unlike Unity, which tests every collider.
				var box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy || go.layer == LayerMask.NameToLayer("Ignore Raycast")) continue;
				Vector3 size = Vector3.Scale(box.size, go.transform.localScale), min = go.transform.position - size * 0.5f;
				float[] o = { origin.x - min.x, origin.y - min.y, origin.z - min.z }, d = { direction.x, direction.y, direction.z }, s = { size.x, size.y, size.z };
				float enter = 0, exit = float.MaxValue;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= o[i] >= 0 && o[i] <= s[i];
					if (d[i] == 0) { if (o[i] < 0 || o[i] > s[i]) exit = -1; continue; }
					float a = -o[i] / d[i], b = (s[i] - o[i]) / d[i];
					enter = Math.Max(enter, Math.Min(a, b));
					exit = Math.Min(exit, Math.Max(a, b));
				}
				if (inside || enter > exit || enter > nearest) continue;
				nearest = enter;
				Vector3 point = origin + direction * enter;
				hitInfo.collider = box;
				hitInfo.textureCoord = new Vector2((point.x - min.x) / size.x, (point.y - min.y) / size.y);
			}
			return hitInfo.collider != null;
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < width && y >= 0 && y < height)
				pixels[y * width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool instanced;

		// The renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = Instantiate(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
		}
	}

	public class TrailRenderer : Component { public float time = 5; }

	public class Mesh : Object { }

	public class MeshFilter : Component { public Mesh mesh; }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		/// <summary>
		/// Play only sets the flag, which never turns false again. In Unity, isPlaying is read-only
		/// and turns false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 5;
		public bool isPlaying = true;
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour { public float intensity = 1; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int pixelWidth = 800, pixelHeight = 600;

		// An active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				// The Camera component's enabled flag is ignored here, unlike Unity, whose
				// Camera.main returns only an enabled camera.
				var go = World.objects.Find(o => o.activeInHierarchy && o.CompareTag("MainCamera") && o.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float HalfHeight(float depth) { return (float)Math.Tan(fieldOfView * Math.PI / 360) * depth; }

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * pixelWidth / pixelHeight;
			var local = new Vector3((position.x / pixelWidth * 2 - 1) * w, (position.y / pixelHeight * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z), w = h * pixelWidth / pixelHeight;
			return new Vector3((local.x / w + 1) / 2 * pixelWidth, (local.y / h + 1) / 2 * pixelHeight, local.z);
		}
	}
}
