// Plain stand-in for the Unity engine: the world that holds the objects, runs their messages
// frame by frame, runs coroutines, destroys at the frame's end, clones and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class World
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static int building;
		internal static int activeScene;
		internal static int pendingScene = -1;

		internal static GameObject[] Objects()
		{
			return objects.FindAll(o => !o.destroyed && !o.isPrefab).ToArray();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Added(Component c)
		{
			if (c is Behaviour b)
			{
				behaviours.Add(b);
				Refresh(b);
			}
		}

		/// <summary>Awake, OnEnable and OnDisable for a behaviour whose state may have changed.</summary>
		internal static void Refresh(Behaviour b)
		{
			if (building > 0 || b.destroyed || !b.owner.activeInHierarchy)
			{
				if (b.enableSent && !b.isActiveAndEnabled)
				{
					b.enableSent = false;
					Send(b, "OnDisable");
				}
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.isActiveAndEnabled != b.enableSent)
			{
				b.enableSent = !b.enableSent;
				Send(b, b.enableSent ? "OnEnable" : "OnDisable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (wasActive == go.activeInHierarchy)
			{
				return;
			}
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
			{
				if (wasActive)
				{
					coroutines.ForEach(c => c.done |= c.owner == b);
				}
				Refresh(b);
			}
		}

		internal static void AwakenAll()
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				Refresh(b);
			}
		}

		/// <summary>
		/// Calls a message by name: the most derived class that declares it, private ones included,
		/// and only that one. An exception is logged, as Unity does, and the frame goes on.
		/// </summary>
		internal static object Send(Behaviour b, string name, object value = null)
		{
			string key = b.GetType().FullName + ":" + name;
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
				}
				messages[key] = method;
			}
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>
		/// One frame: Start before a behaviour's first Update, then Update, coroutines, LateUpdate,
		/// then what was destroyed and a scene load that was asked for.
		/// </summary>
		internal static void Frame()
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.isActiveAndEnabled && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			// Bodies move here only by velocity times deltaTime, once per frame before Update.
			// There is no gravity, force or collision response, unlike Unity's physics, which runs
			// in fixed time steps.
			Physics.Step();
			Message("Update");
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.isActiveAndEnabled)
				{
					b.Tick();
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.Ready())
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
			Message("LateUpdate");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
			{
				if (d.Value <= Time.time)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (pendingScene >= 0)
			{
				int scene = pendingScene;
				pendingScene = -1;
				LoadScene(scene);
			}
		}

		static void Message(string name)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.isActiveAndEnabled && b.started)
				{
					Send(b, name);
				}
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				Component[] components = go.components.ToArray();
				Array.Reverse(components);
				foreach (Component c in components)
				{
					DestroyNow(c);
				}
				go.transform.Detach();
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			if (obj is Behaviour b)
			{
				bool was = b.enableSent;
				b.destroyed = true;
				if (was)
				{
					b.enableSent = false;
					Send(b, "OnDisable");
				}
				if (b.awoken)
				{
					Send(b, "OnDestroy");
				}
				coroutines.ForEach(c => c.done |= c.owner == b);
				behaviours.Remove(b);
			}
			if (obj is Component comp && !(obj is Transform))
			{
				comp.owner.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// Destroys every object not kept with DontDestroyOnLoad, makes the index the active scene
		/// and raises sceneLoaded, whose handlers build the scene's objects; they wake after it.
		/// </summary>
		internal static void LoadScene(int index)
		{
			foreach (GameObject go in Objects())
			{
				if (go.transform.parent == null && !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			activeScene = index;
			building++;
			try
			{
				SceneManager.RaiseLoaded(index);
			}
			finally
			{
				building--;
			}
			// Awake and OnEnable of the new scene's objects run only after every sceneLoaded
			// handler has returned. Unity instead wakes a loaded scene's objects before it raises
			// sceneLoaded.
			AwakenAll();
		}

		/// <summary>
		/// Clones a hierarchy with its components; public fields (and all of the engine's own) are
		/// copied, and references to objects inside the original point at their clones.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject root;
			try
			{
				root = CloneTree(original, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component source && !(source is Transform))
					{
						CopyFields(source, (Component)pair.Value, map);
					}
				}
				root.name = original.name + "(Clone)";
				root.transform.localPosition = original.transform.position;
				root.transform.localRotation = original.transform.rotation;
			}
			finally
			{
				building--;
			}
			foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true))
			{
				Refresh(b);
			}
			return root;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (!(c is Transform))
				{
					map[c] = copy.AddComponent(c.GetType());
				}
			}
			foreach (Transform child in original.transform)
			{
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			bool engine = source.GetType().Assembly == typeof(World).Assembly;
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of scripts are never copied, even those marked
					// SerializeField, which Unity's Instantiate does copy. Public fields of any
					// type are copied, including types Unity cannot serialize.
					bool serialized = (f.IsPublic || engine) && !f.IsDefined(typeof(NonSerializedAttribute));
					if (serialized)
					{
						f.SetValue(target, Remap(f.GetValue(source), map));
					}
				}
			}
			target.CopyFrom(source);
			if (source is Behaviour b)
			{
				((Behaviour)target).enabled = b.enabled;
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			// Any other value, including an instance of a serializable class, ends up shared by
			// reference between the original and the clone. Unity's Instantiate instead gives the
			// clone its own copy of such values.
			return value;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.keptOnLoad = false;
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			activeScene = 0;
			pendingScene = -1;
		}
	}



	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine. It resumes after the frame's Updates: a null yield in the next frame,
	/// WaitForSeconds once that much scaled time has passed, a nested IEnumerator or Coroutine when
	/// that has finished.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		int frame;
		float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (Time.frameCount <= frame)
			{
				return false;
			}
			if (waiting is WaitForSeconds)
			{
				return Time.time >= resumeAt;
			}
			return !(waiting is Coroutine c) || c.done;
		}

		internal void Step()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waiting = top.Current;
				frame = Time.frameCount;
				if (waiting is WaitForSeconds w)
				{
					resumeAt = Time.time + w.seconds;
				}
				return;
			}
			done = true;
		}
	}
}
