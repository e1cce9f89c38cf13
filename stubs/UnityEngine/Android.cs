// Stand-in for the Unity engine's API, written for this project: the Java bridge, which does nothing here.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public void Call(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
	}
}
