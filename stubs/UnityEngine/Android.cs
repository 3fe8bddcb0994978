// Stand-in for Unity's Android bridge: a Java class is the C# class of the same full name in
// this assembly; where there is none (as off a device) the call throws, as on a failed lookup.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal object instance;
		internal Type type;
		internal AndroidJavaObject() { }
		internal static AndroidJavaObject Wrap(object o) { return o == null ? null : new AndroidJavaObject { instance = o, type = o.GetType() }; }

		static object Unwrap(object a) { return a is AndroidJavaObject j ? j.instance : a; }
		static T Convert<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Wrap(result);
			return (T)result;
		}

		protected object Invoke(object target, string method, object[] args)
		{
			var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			// A method is picked by name and argument count only, while Unity matches the Java
			// signature built from the argument types.
			var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
				?? throw new AndroidJavaException("No method " + type.FullName + "." + method);
			try { return m.Invoke(target, args.Select(Unwrap).ToArray()); }
			catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message); }
		}
		protected object Field(object target, string name)
		{
			var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			var f = type.GetField(name, flags);
			if (f != null) return f.GetValue(target);
			// This falls back to a C# property of that name; Unity's Get and GetStatic read only
			// Java fields.
			return (type.GetProperty(name, flags) ?? throw new AndroidJavaException("No field " + type.FullName + "." + name)).GetValue(target);
		}

		public T Call<T>(string method, params object[] args) { return Convert<T>(Invoke(instance, method, args)); }
		public void Call(string method, params object[] args) { Invoke(instance, method, args); }
		public T Get<T>(string field) { return Convert<T>(Field(instance, field)); }
		public T GetStatic<T>(string field) { return Convert<T>(Field(null, field)); }
		public T CallStatic<T>(string method, params object[] args) { return Convert<T>(Invoke(null, method, args)); }
		public void CallStatic(string method, params object[] args) { Invoke(null, method, args); }
		/// <summary>
		/// The body is empty here; Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
	}
}
