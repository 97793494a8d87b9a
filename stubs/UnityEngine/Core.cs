// Stand-in for the Unity engine (UnityEngine.dll), which is the host and can't be had here:
// objects, components, the transform hierarchy, scripts and their coroutines. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>
	/// In this stub the required type is ignored and nothing is added, unlike Unity, which adds the
	/// required component when the script is added.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class HideInInspector : Attribute { }

	public class Object
	{
		public string name;

		protected virtual Object Copy() { return (Object)MemberwiseClone(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)original.Copy(); }

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) { World.destroyed.Add((GameObject)obj); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool m_active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			foreach (var type in types)
				AddComponent(type);
			World.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } }
		public void SetActive(bool value) { m_active = value; }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			// A RectTransform takes the place of the plain Transform.
			if (component is Transform && components.Count > 0)
				components[0] = component;
			else
				components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		/// <summary>
		/// The options are ignored here. In Unity, RequireReceiver logs an error when no script
		/// takes the message.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { World.Send(this, methodName, value); }

		// Children, components and the scripts' field values are copied; the copy stands where the original does.
		protected override Object Copy()
		{
			var copy = Clone(null);
			copy.name = name + "(Clone)";
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			return copy;
		}

		GameObject Clone(Transform parent)
		{
			var copy = (GameObject)MemberwiseClone();
			copy.components = components.ConvertAll(c => c.Clone(copy));
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			World.objects.Add(copy);
			foreach (var child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal virtual Component Clone(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 oldPosition = position;
			Quaternion oldRotation = rotation;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null)
				parent.children.Add(this);
			// Only position and rotation are kept here. Unity also adjusts the local scale to keep
			// the world scale.
			if (worldPositionStays)
			{
				position = oldPosition;
				rotation = oldRotation;
			}
		}

		Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), scale = parentTransform.lossyScale;
				localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Matches only a direct child by exact name. Unity's Transform.Find also accepts a path of
		/// names separated by '/'.
		/// </summary>
		public Transform Find(string name) { return children.Find(c => c.gameObject.name == name); }
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, wasEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }

		public void StopAllCoroutines()
		{
			foreach (var routine in World.routines)
				if (routine.owner == this)
					routine.done = true;
		}

		// Goes on while the object is inactive, as in the engine.
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			World.invokes.Add(new World.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}

		internal override Component Clone(GameObject owner)
		{
			var copy = (MonoBehaviour)base.Clone(owner);
			copy.awoken = copy.started = copy.wasEnabled = false;
			return copy;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float wakeTime;
		internal Coroutine waitFor;
	}
}
