// Stand-in for Unity's bridge to Java (UnityEngine.AndroidJavaObject, AndroidJavaClass): here it
// reaches the stand-in "Java" classes of this assembly that bear the Java class's full name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly Type type;
		private readonly object target;

		internal AndroidJavaObject(Type type, object target)
		{
			this.type = type;
			this.target = target;
		}

		public T GetStatic<T>(string fieldName)
		{
			return Wrap<T>(type.GetField(fieldName).GetValue(null));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(null, methodName, args));
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(target, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(target, methodName, args));
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Resolves the method by name and argument count; a wrapped object goes as what it wraps.
		/// </summary>
		private object Invoke(object on, string methodName, object[] args)
		{
			MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			object[] values = args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).target : a).ToArray();
			return method.Invoke(on, BindingFlags.DoNotWrapExceptions, null, values, null);
		}

		private static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(value.GetType(), value);
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// A class with no stand-in throws, as Unity does off Android.
		/// </summary>
		public AndroidJavaClass(string className) : base(Find(className), null)
		{
		}

		private static Type Find(string className)
		{
			Type type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}
	}
}
