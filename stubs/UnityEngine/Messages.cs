// Stand-in for the Unity engine's API, written for this project: calling script methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Messages {
		static Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Methods of that name, most-derived declaration first, up to (not including) the engine's own classes.
		static MethodInfo[] Find(Type type, string name) {
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}

		static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg) {
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { none = none ?? m; continue; }
				Type pt = ps[0].ParameterType;
				if (one == null && (arg == null ? !pt.IsValueType || !hasArg : pt.IsInstanceOfType(arg))) one = m;
			}
			return hasArg ? one ?? none : none ?? one;
		}

		// Calls the method; Start and other IEnumerator methods run as coroutines unless asked for the enumerator.
		internal static object Call(MonoBehaviour target, string name, object arg, bool hasArg, bool wantEnumerator, out bool found) {
			MethodInfo m = Pick(Find(target.GetType(), name), arg, hasArg);
			found = m != null;
			if (m == null) return null;
			object[] args = null;
			if (m.GetParameters().Length == 1) {
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			object r;
			try { r = m.Invoke(target, args); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			if (!wantEnumerator && r is IEnumerator e2) target.StartCoroutine(e2);
			return r;
		}

		internal static bool Send(MonoBehaviour target, string name, object arg = null, bool hasArg = false) {
			Call(target, name, arg, hasArg, false, out bool found);
			return found;
		}
	}
}
