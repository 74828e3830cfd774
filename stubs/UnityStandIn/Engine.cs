// Stand-in for the Unity engine's player loop and scene manager: the facade the host and the tests drive
// (objects, scenes, frames, coroutines, recordings and settings). Core part; EngineGui.cs adds the GUI and
// input part through the partial methods below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public class Recorded
	{
		public string Kind;
		public string Detail;

		public override string ToString() { return Kind + ": " + Detail; }
	}

	public static partial class Engine
	{
		static partial void OnResetGui();
		static partial void OnGuiPassBegin();
		static partial void OnBehaviourGuiBegin();
		static partial void OnGuiPassEnd();
		static partial void OnFrameEnd();

		const BindingFlags DeclaredMethods = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly List<Component> startQueue = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		static List<Component> built;
		static string pendingLevel;
		static string prefsFile;

		internal static int frame;
		internal static double time;
		internal static float timeScale = 1f;
		internal static int loadedLevel = -1;
		internal static int screenWidth = 480;
		internal static int screenHeight = 320;
		internal static float screenDpi = 160f;

		const float DefaultFrameTime = 1f / 30f;
		static readonly string DefaultResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static float FrameTime { get; set; } = DefaultFrameTime;
		public static bool QuitRequested { get; set; }
		public static List<Recorded> Recorded { get; } = new List<Recorded>();
		public static string ResourcesRoot { get; set; } = DefaultResourcesRoot;
		public static string LoadedScene { get; private set; }

		public static string PrefsFile
		{
			get { return prefsFile; }
			set
			{
				prefsFile = value;
				if (value != null && File.Exists(value))
				{
					PlayerPrefs.Load(value);
				}
			}
		}

		public static void Reset()
		{
			// Teardown as Unity's: live components get OnDisable (static event handlers come off) first.
			foreach (Component component in components.ToArray())
			{
				Disable(component);
			}
			foreach (GameObject go in objects)
			{
				Forget(go);
			}
			foreach (GameObject go in prefabs)
			{
				Forget(go);
			}
			objects.Clear();
			components.Clear();
			colliders.Clear();
			prefabs.Clear();
			startQueue.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			built = null;
			pendingLevel = null;
			loadedLevel = -1;
			LoadedScene = null;
			frame = 0;
			time = 0;
			timeScale = 1f;
			FrameTime = DefaultFrameTime;
			ResourcesRoot = DefaultResourcesRoot;
			QuitRequested = false;
			Recorded.Clear();
			prefsFile = null;
			PlayerPrefs.Clear();
			Resources.Clear();
			SetScreen(480, 320, 160f);
			Seed(0);
			OnResetGui();
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
			{
				component.destroyed = true;
			}
		}

		public static void SetScreen(int width, int height, float dpi)
		{
			screenWidth = width;
			screenHeight = height;
			screenDpi = dpi;
		}

		public static void Seed(int seed) { UnityEngine.Random.generator = new System.Random(seed); }

		public static void Record(string kind, string detail) { Recorded.Add(new Recorded { Kind = kind, Detail = detail }); }

		// ---- scenes ----

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void LoadScene(string name)
		{
			pendingLevel = null;
			Load(name);
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }

		static void Load(string name)
		{
			int index = scenes.FindIndex(scene => scene.Key == name);
			if (index < 0)
			{
				Debug.LogException(new ArgumentException("Scene not registered: " + name));
				return;
			}
			bool first = loadedLevel < 0;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			loadedLevel = index;
			LoadedScene = name;
			built = new List<Component>();
			try
			{
				scenes[index].Value();
			}
			finally
			{
				List<Component> sceneComponents = built;
				built = null;
				foreach (Component component in sceneComponents)
				{
					if (!component.destroyed)
					{
						Awaken(component);
					}
				}
			}
			if (!first)
			{
				foreach (Component component in components.ToArray())
				{
					Message(component, "OnLevelWasLoaded", index);
				}
			}
		}

		// ---- frames ----

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		public static void Run(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 0.0001)); }

		public static void Frame()
		{
			frame++;
			time += (double)FrameTime * timeScale;

			while (startQueue.Count > 0)
			{
				Component[] starting = startQueue.ToArray();
				startQueue.Clear();
				foreach (Component component in starting)
				{
					if (!component.destroyed && !component.started)
					{
						component.started = true;
						Message(component, "Start");
					}
				}
			}

			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");

			OnGuiPassBegin();
			foreach (Component component in components.ToArray())
			{
				if (component.started && !component.destroyed && FindMessage(component.GetType(), "OnGUI", 0) != null)
				{
					OnBehaviourGuiBegin();
					// Unity calls OnGUI once per GUI event, with at least a layout and a repaint
					// call each frame. This stub calls it just once per behaviour per frame.
					Message(component, "OnGUI");
				}
			}
			OnGuiPassEnd();

			while (destroyQueue.Count > 0)
			{
				Object[] dying = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in dying)
				{
					if (obj is GameObject)
					{
						DestroyNow((GameObject)obj);
					}
					else
					{
						DestroyComponent((Component)obj);
					}
				}
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			OnFrameEnd();
		}

		static void Broadcast(string message)
		{
			foreach (Component component in components.ToArray())
			{
				if (component.started && !component.destroyed)
				{
					Message(component, message);
				}
			}
		}

		public static void Pause(bool paused)
		{
			foreach (Component component in components.ToArray())
			{
				if (component.awoken && !component.destroyed)
				{
					Message(component, "OnApplicationPause", paused);
				}
			}
		}

		internal static void Quit()
		{
			foreach (Component component in components.ToArray())
			{
				if (component.awoken && !component.destroyed)
				{
					Message(component, "OnApplicationQuit");
				}
			}
			QuitRequested = true;
			Record("quit", "");
		}

		// ---- coroutines ----

		/// <summary>Runs the action in the coroutine phase of the next frame.</summary>
		public static void Defer(Action action)
		{
			coroutines.Add(new Coroutine { action = action, readyFrame = frame + 1 });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.done)
				{
					continue;
				}
				if (coroutine.owner != null && coroutine.owner.destroyed)
				{
					coroutine.done = true;
					continue;
				}
				if (frame < coroutine.readyFrame || time < coroutine.resumeAt || (coroutine.waitFor != null && !coroutine.waitFor.done))
				{
					continue;
				}
				if (coroutine.action != null)
				{
					coroutine.done = true;
					try
					{
						coroutine.action();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
					continue;
				}
				Step(coroutine);
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
		}

		static void Step(Coroutine coroutine)
		{
			coroutine.waitFor = null;
			coroutine.resumeAt = double.MinValue;
			bool more;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				coroutine.done = true;
				Debug.LogException(e);
				return;
			}
			if (!more)
			{
				coroutine.done = true;
				return;
			}
			// Every yield waits at least until the next frame.
			coroutine.readyFrame = frame + 1;
			object yielded = coroutine.routine.Current;
			if (yielded is WaitForSeconds)
			{
				coroutine.resumeAt = time + ((WaitForSeconds)yielded).seconds;
			}
			else if (yielded is Coroutine)
			{
				coroutine.waitFor = (Coroutine)yielded;
			}
		}

		// ---- messages ----

		/// <summary>The most-derived declaration of a message method with that many parameters, any accessibility.</summary>
		internal static MethodInfo FindMessage(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			MethodInfo found;
			if (messages.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(DeclaredMethods))
				{
					if (method.Name == name && method.GetParameters().Length == parameters)
					{
						found = method;
						break;
					}
				}
			}
			messages[key] = found;
			return found;
		}

		static bool Message(Component component, string name, params object[] args)
		{
			if (!(component is MonoBehaviour))
			{
				return false;
			}
			MethodInfo method = FindMessage(component.GetType(), name, args.Length);
			if (method == null)
			{
				return false;
			}
			Call(component, method, args.Length == 0 ? null : args);
			return true;
		}

		static void Call(Component component, MethodInfo method, object[] args)
		{
			try
			{
				IEnumerator routine = method.Invoke(component, args) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine((MonoBehaviour)component, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>
		/// SendMessage: every MonoBehaviour on the object that declares the method (base classes and private
		/// methods included) gets one call. With convert set (iTween), numbers are converted to the parameter type.
		/// </summary>
		internal static void Send(GameObject target, string name, object value, bool hasValue, bool requireReceiver, bool convert)
		{
			bool received = false;
			foreach (Component component in target.components.ToArray())
			{
				if (!(component is MonoBehaviour))
				{
					continue;
				}
				MethodInfo method = hasValue ? FindMessage(component.GetType(), name, 1) : null;
				object[] args = null;
				if (method != null)
				{
					Type parameter = method.GetParameters()[0].ParameterType;
					args = new object[] { convert ? ConvertValue(value, parameter) : value };
				}
				else
				{
					method = FindMessage(component.GetType(), name, 0);
				}
				if (method != null)
				{
					received = true;
					Call(component, method, args);
				}
			}
			if (!received && requireReceiver)
			{
				Debug.LogWarning("SendMessage " + name + " has no receiver!");
			}
		}

		static object ConvertValue(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value) || !(value is IConvertible) || !type.IsPrimitive)
			{
				return value;
			}
			if ((value is float || value is double) && type != typeof(float) && type != typeof(double))
			{
				value = Math.Round(Convert.ToDouble(value));
			}
			return Convert.ChangeType(value, type);
		}

		// ---- objects ----

		public static GameObject CreatePrefab(string name)
		{
			var prefab = new GameObject(name);
			MarkPrefab(prefab);
			return prefab;
		}

		internal static void MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			prefabs.Add(go);
			foreach (Component component in go.components)
			{
				Delist(component);
				startQueue.Remove(component);
				if (built != null)
				{
					built.Remove(component);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				MarkPrefab(child.gameObject);
			}
		}

		internal static void AddLive(GameObject go)
		{
			objects.Add(go);
			foreach (Component component in go.components)
			{
				Enlist(component);
			}
		}

		internal static void Enlist(Component component)
		{
			components.Add(component);
			if (component is Collider)
			{
				colliders.Add((Collider)component);
			}
		}

		static void Delist(Component component)
		{
			components.Remove(component);
			if (component is Collider)
			{
				colliders.Remove((Collider)component);
			}
		}

		/// <summary>Awake and OnEnable now, or after the scene's build action while a scene is being built.</summary>
		internal static void Activate(Component component)
		{
			if (built != null)
			{
				built.Add(component);
			}
			else
			{
				Awaken(component);
			}
		}

		static void Awaken(Component component)
		{
			if (!(component is MonoBehaviour) || component.awoken)
			{
				return;
			}
			component.awoken = true;
			startQueue.Add(component);
			Message(component, "Awake");
			if (!component.destroyed)
			{
				component.enabledState = true;
				Message(component, "OnEnable");
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj != null && !destroyQueue.Contains(obj))
			{
				destroyQueue.Add(obj);
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
			{
				return;
			}
			var all = new List<GameObject>();
			CollectHierarchy(go, all);
			foreach (GameObject member in all)
			{
				foreach (Component component in member.components.ToArray())
				{
					Disable(component);
				}
			}
			// Unity also sends OnDestroy to each script of a destroyed object. This stub sends
			// only OnDisable, in the loop above, so OnDestroy handlers never run.
			foreach (GameObject member in all)
			{
				member.destroyed = true;
				objects.Remove(member);
				foreach (Component component in member.components)
				{
					component.destroyed = true;
					Delist(component);
				}
			}
			if (go.transform.parent != null)
			{
				go.transform.parent.children.Remove(go.transform);
			}
		}

		static void DestroyComponent(Component component)
		{
			if (component.destroyed)
			{
				return;
			}
			Disable(component);
			component.destroyed = true;
			component.gameObject.components.Remove(component);
			Delist(component);
		}

		static void Disable(Component component)
		{
			if (component.enabledState)
			{
				component.enabledState = false;
				Message(component, "OnDisable");
			}
		}

		static void CollectHierarchy(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children)
			{
				CollectHierarchy(child.gameObject, into);
			}
		}

		internal static Object[] FindAll(Type type)
		{
			var found = new List<Object>();
			if (type == typeof(GameObject))
			{
				found.AddRange(objects);
			}
			else
			{
				foreach (Component component in components)
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		internal static GameObject FindObjectNamed(string name)
		{
			foreach (GameObject go in objects)
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// Instantiate: clones the hierarchy and its components. Engine components copy their whole state,
		/// scripts their public fields (what Unity serializes); references into the original hierarchy are
		/// remapped to the clone. Awake/OnEnable run once the whole clone exists.
		/// </summary>
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var sources = new List<GameObject>();
			CollectHierarchy(source, sources);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var clones = new List<GameObject>();
			foreach (GameObject go in sources)
			{
				var clone = new GameObject(go.name, false);
				clone.transform.worldPosition = go.transform.worldPosition;
				clone.transform.worldRotation = go.transform.worldRotation;
				clone.transform.scale = go.transform.scale;
				if (go != source)
				{
					clone.transform.parent = (Transform)map[go.transform.parent];
				}
				map[go] = clone;
				map[go.transform] = clone.transform;
				clones.Add(clone);
				foreach (Component component in go.components)
				{
					if (!(component is Transform))
					{
						var copy = (Component)Activator.CreateInstance(component.GetType(), true);
						clone.Attach(copy);
						map[component] = copy;
					}
				}
			}
			foreach (GameObject go in sources)
			{
				foreach (Component component in go.components)
				{
					if (!(component is Transform))
					{
						CopyFields(component, (Component)map[component], map);
					}
				}
			}
			GameObject root = clones[0];
			root.name = source.name + "(Clone)";
			if (place)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			foreach (GameObject clone in clones)
			{
				AddLive(clone);
			}
			foreach (GameObject clone in clones)
			{
				foreach (Component component in clone.components.ToArray())
				{
					Activate(component);
				}
			}
			return map[original];
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Unity also copies private script fields marked SerializeField. This stub
					// skips every non-public field of a script, so the clone keeps the value set
					// when Activator constructed it.
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || (!engineType && !field.IsPublic))
					{
						continue;
					}
					// Unity gives the clone its own copy of a serialized List or serializable
					// class, and leaves types it does not serialize, such as dictionaries, at
					// their initial value. Here only arrays are copied, and any other object is
					// shared, so a List or Dictionary field on the clone is the original's own
					// instance.
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}
	}
}
