// Plain stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// the attributes the scripts use. It runs the scripts' messages as Unity documents them, as far
// as a script can observe; there is no physics engine, renderer or scene file behind it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj, float t = 0)
		{
			World.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			World.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// This stub keeps the root of whatever object is passed, unlike Unity, which applies
			// DontDestroyOnLoad only to root objects or components on them and warns otherwise.
			go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original);
			Transform t = clone is Component c ? c.transform : (clone as GameObject).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
			{
				return World.Clone(go);
			}
			if (original is Component c)
			{
				GameObject clone = World.Clone(c.gameObject);
				return clone.components[c.gameObject.components.IndexOf(c)];
			}
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal virtual Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>Every component of type T on an active object.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in World.Objects())
			{
				foreach (Component c in go.activeInHierarchy ? go.components : new List<Component>())
				{
					if (c is T t)
					{
						found.Add(t);
					}
				}
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in World.Objects())
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c)
					{
						return c;
					}
				}
			}
			return null;
		}
	}



	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		internal bool keptOnLoad;
		internal bool isPrefab;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.owner = this;
			components.Add(t);
			World.Register(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			World.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!GetComponent(req.m_Type))
				{
					AddComponent(req.m_Type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			World.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in t.gameObject.components)
			{
				if (c is T item)
				{
					found.Add(item);
				}
			}
			foreach (Transform child in t)
			{
				Collect(child, includeInactive, found);
			}
		}

		/// <summary>Calls the named message on every behaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && !c.destroyed)
				{
					World.Send(mb, methodName, value);
				}
			}
		}

		/// <summary>A new object with a renderer and the collider of its shape.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			// In this stub every shape but a sphere gets a BoxCollider, and no MeshFilter is
			// added. Unity gives capsules and cylinders a CapsuleCollider, planes and quads a
			// MeshCollider, and adds a MeshFilter to each primitive.
			go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : typeof(BoxCollider));
			return go;
		}

		/// <summary>An active object by name, or by a path of names separated by '/'.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in World.Objects())
			{
				if (go.activeInHierarchy && go.transform.parent == null)
				{
					string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
					if (parts[0] == go.name && (parts.Length == 1 || go.transform.Find(parts[1])))
					{
						return parts.Length == 1 ? go : go.transform.Find(parts[1]).gameObject;
					}
				}
			}
			if (name.Contains("/"))
			{
				return null;
			}
			foreach (GameObject go in World.Objects())
			{
				if (go.activeInHierarchy && go.name == name)
				{
					return go;
				}
			}
			return null;
		}
	}



	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		/// <summary>The first T on this object or the nearest of its parents.</summary>
		public T GetComponentInParent<T>()
		{
			// This stub also returns components from inactive objects, unlike Unity, whose
			// GetComponentInParent without includeInactive skips objects that are not active.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			owner.SendMessage(methodName, value);
		}

		/// <summary>What a clone takes from its original beyond the copied fields.</summary>
		internal virtual void CopyFrom(Component original)
		{
		}
	}



	public class Behaviour : Component
	{
		private bool enabledValue = true;
		internal bool awoken;
		internal bool started;
		internal bool enableSent;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue != value)
				{
					enabledValue = value;
					World.Refresh(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && !destroyed && owner.activeInHierarchy; }
		}

		/// <summary>The engine's own work for this component in each frame, after Update.</summary>
		internal virtual void Tick()
		{
		}
	}



	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return World.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return World.StartCoroutine(this, (IEnumerator)World.Send(this, methodName, value));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.done = true;
			}
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}



	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type;

		public RequireComponent(Type type)
		{
			m_Type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
