// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable): calls go by Java
// class name to the plain C# stand-ins of the Java side in stubs/Android, not to a Java VM.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>
		{
			{ "com.unity3d.player.UnityPlayer", typeof(Android.UnityPlayer) },
			{ "cn.legame.EgamePayManager", typeof(Android.EgamePayManager) },
			{ "com.wi360.pay.sdk.Wi360PayWrapper", typeof(Android.Wi360PayWrapper) },
		};
		static int handles;

		readonly object target;
		readonly Type type;
		readonly IntPtr handle = new IntPtr(++handles);

		internal AndroidJavaObject(object target, Type type)
		{
			this.target = target;
			this.type = type;
		}

		internal AndroidJavaObject(string className) : this(null, javaClasses[className])
		{
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, BindingFlags.Instance, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, BindingFlags.Static, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Wrap<ReturnType>(Invoke(methodName, BindingFlags.Static, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Wrap<FieldType>(type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public).GetValue(null));
		}

		/// <summary>
		/// Here this is a per-object counter, not a JNI reference as in Unity.
		/// </summary>
		public IntPtr GetRawObject()
		{
			return handle;
		}

		object Invoke(string methodName, BindingFlags binding, object[] args)
		{
			// The method is matched by name and argument count only, while Unity matches the Java
			// signature built from the argument types.
			MethodInfo method = type.GetMethods(binding | BindingFlags.Public).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			object[] plain = args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
			return method.Invoke(target, plain);
		}

		static T Wrap<T>(object value)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value, value.GetType()) : (T)value;
		}

		public override string ToString()
		{
			return type.Name;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
