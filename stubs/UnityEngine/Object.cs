// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Coroutine, WaitForSeconds, PrimitiveType). The lifetime rules live in
// UnityStandIn.Engine: destroyed objects compare equal to null, Destroy waits for the end of the frame,
// Instantiate clones a hierarchy and runs Awake/OnEnable before it returns.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public string name
		{
			get
			{
				Component component = this as Component;
				return component != null ? component.gameObject.name : objectName;
			}
			set
			{
				Component component = this as Component;
				if (component != null)
				{
					component.gameObject.name = value;
				}
				else
				{
					objectName = value;
				}
			}
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null;
			bool yNull = (object)y == null;
			if (xNull && yNull)
			{
				return true;
			}
			if (yNull)
			{
				return x.destroyed;
			}
			if (xNull)
			{
				return y.destroyed;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : false; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			return found.Length > 0 ? (T)found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}
	}

	public enum PrimitiveType
	{
		Quad
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool keepOnLoad;
		readonly Transform ownTransform;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			if (live)
			{
				Engine.AddLive(this);
			}
		}

		public Transform transform { get { return ownTransform; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			if (!isPrefab && !destroyed)
			{
				Engine.Enlist(component);
				// Unity runs Awake inside AddComponent. In this stub, while a scene's build action
				// is running, Awake and OnEnable are held back until the build ends.
				Engine.Activate(component);
			}
			return component;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true, false); }

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true, false); }

		public static GameObject Find(string name) { return Engine.FindObjectNamed(name); }

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject primitive = new GameObject(type.ToString());
			// Unity's CreatePrimitive also adds a mesh filter and a collider. This stub adds only
			// a Renderer, so the new quad has no collider and Physics queries never find it.
			primitive.AddComponent<Renderer>();
			return primitive;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		// Engine bookkeeping (not copied by Instantiate).
		internal bool awoken;
		internal bool started;
		internal bool enabledState;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	/// <summary>World position is stored; moving a transform moves its children along.</summary>
	public class Transform : Component
	{
		internal Vector3 worldPosition;
		internal Quaternion worldRotation = Quaternion.identity;
		internal Vector3 scale = new Vector3(1f, 1f, 1f);
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 position
		{
			get { return worldPosition; }
			set { Move(value - worldPosition); }
		}

		void Move(Vector3 delta)
		{
			worldPosition = worldPosition + delta;
			foreach (Transform child in children)
			{
				child.Move(delta);
			}
		}

		public Quaternion rotation
		{
			get { return worldRotation; }
			// Unity's rotation setter also turns and moves the children. Here only this
			// transform's stored rotation changes.
			set { worldRotation = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		// Nothing in the game rotates, so the axes are those of the identity rotation.
		public Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.isPrefab && !gameObject.isPrefab)
					{
						Engine.MarkPrefab(gameObject);
					}
				}
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Action action;
		internal bool done;
		internal int readyFrame;
		internal double resumeAt = double.MinValue;
		internal Coroutine waitFor;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
