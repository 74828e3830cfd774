// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass): no Java runs; instance
// calls are recorded through UnityStandIn.Engine.Record("android", ...), and static lookups hand back new
// placeholder objects named after what was looked up.
using System;
using UnityStandIn;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string javaName;

		internal AndroidJavaObject(string javaName) { this.javaName = javaName; }

		public void Call(string methodName, params object[] args)
		{
			Engine.Record("android", javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose() { }

		public override string ToString() { return javaName; }

		internal static T Make<T>(string javaName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public FieldType GetStatic<FieldType>(string fieldName) { return Make<FieldType>(javaName + "." + fieldName); }

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Make<ReturnType>(javaName + "." + methodName + "()");
		}
	}
}
