// Stand-in for Unity's scene objects (UnityEngine): not the engine, only the members the game's
// scripts call, each doing what Unity does for that call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything in a scene. The live list holds every game object and component made.
	/// </summary>
	public class Object
	{
		internal static readonly List<Object> live = new List<Object>();

		public string name { get; set; }

		/// <summary>
		/// False for null, as Unity's conversion is for a missing object.
		/// </summary>
		public static implicit operator bool(Object target)
		{
			return target != null;
		}

		public static Object FindObjectOfType(Type type)
		{
			return live.Find(type.IsInstanceOfType);
		}

		/// <summary>
		/// No scenes are loaded here, so every object lasts already.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		/// <summary>
		/// Calls the method of that name, public or not, if the target has one. As in Unity, an
		/// exception thrown by it is logged and goes no further.
		/// </summary>
		internal static void Message(object target, string method, params object[] args)
		{
			MethodInfo info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
			try
			{
				if (info != null)
					info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name)
		{
			return live.OfType<GameObject>().FirstOrDefault(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the components it requires first, and registers the component before its Awake
		/// runs, as Unity does.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!components.Any(require.requiredType.IsInstanceOfType))
					AddComponent(require.requiredType);
			}
			Component component = (Component)Activator.CreateInstance(type);
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			live.Add(component);
			Message(component, "Awake");
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
				Message(component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		private readonly List<Transform> children = new List<Transform>();
		private Transform parent;

		public Vector3 localPosition { get; set; }

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform parent)
		{
			if (this.parent != null)
				this.parent.children.Remove(this);
			this.parent = parent;
			if (parent != null)
				parent.children.Add(this);
		}

		public Transform Find(string name)
		{
			return children.Find(child => child.name == name);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	/// <summary>
	/// There are no meshes here: the bounds are what the scene sets.
	/// </summary>
	public class MeshRenderer : Component
	{
		public Bounds bounds { get; set; }
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type requiredType;

		public RequireComponent(Type requiredType)
		{
			this.requiredType = requiredType;
		}
	}
}
