// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// Objects, game objects, components and the message methods Unity calls on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		HideInHierarchy = 1,
		DontSave = 4,
		NotEditable = 8,
		HideAndDontSave = 13
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		public HideFlags hideFlags { get; set; }

		// Immediate in this stand-in.
		public static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			Component component = obj as Component;
			if (gameObject != null)
			{
				gameObject.DestroyObject();
			}
			else if (component != null)
			{
				component.DestroyComponent();
			}
			else
			{
				obj.destroyed = true;
			}
		}

		// Scene loads destroy nothing in this stand-in, so there is nothing to keep.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is GameObject)
			{
				// Unity copies the whole object with its components. Here a cloned GameObject is a
				// new, empty live object that only takes the original's name plus "(Clone)".
				return new GameObject(original.name + "(Clone)");
			}
			// Any other object is a shallow field copy. A cloned component keeps the same owner
			// but is not added to that owner's component list, whereas Unity would clone the
			// component's whole GameObject.
			Object copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		// Unity's "fake null": a destroyed object compares equal to null.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null;
			bool yNull = (object)y == null;
			if (xNull && yNull)
			{
				return true;
			}
			if (xNull)
			{
				return y.destroyed;
			}
			if (yNull)
			{
				return x.destroyed;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !(exists == null);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true)
		{
		}

		GameObject(string name, bool isLive)
		{
			this.name = name;
			if (isLive)
			{
				live.Add(this);
			}
		}

		// A prefab asset from Resources: not in the scene, so Find does not see it.
		internal static GameObject CreateAsset(string name)
		{
			return new GameObject(name, false);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.owner = this;
			components.Add(component);
			component.Send("Awake", null);
			if (!component.destroyed)
			{
				component.Send("OnEnable", null);
			}
			return component;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in live)
			{
				if (gameObject.name == name)
				{
					return gameObject;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				received |= component.Send(methodName, value);
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal void DestroyObject()
		{
			foreach (Component component in components.ToArray())
			{
				component.DestroyComponent();
			}
			live.Remove(this);
			destroyed = true;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool started;

		public GameObject gameObject
		{
			get { return owner; }
		}

		// Calls the named method, any visibility, if this component has one; true when it had.
		internal bool Send(string methodName, object value)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(all))
				{
					int count = method.GetParameters().Length;
					if (method.Name != methodName || count > 1 || method.ContainsGenericParameters)
					{
						continue;
					}
					try
					{
						method.Invoke(this, count == 0 ? null : new object[] { value });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogError(e.InnerException);
					}
					catch (ArgumentException e)
					{
						Debug.LogError(e);
					}
					return true;
				}
			}
			return false;
		}

		internal void DestroyComponent()
		{
			if (destroyed)
			{
				return;
			}
			Send("OnDisable", null);
			Send("OnDestroy", null);
			destroyed = true;
			if (owner != null)
			{
				owner.components.Remove(this);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new ArgumentNullException("routine");
			}
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.finished)
			{
				EngineLoop.coroutines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}
}
