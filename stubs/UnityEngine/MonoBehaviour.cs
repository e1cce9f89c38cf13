// Stand-in for the Unity engine's API, written for this project: scripts, their coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal override void DoAwake() { Messages.Send(this, "Awake"); }
		internal override void DoEnable() { Messages.Send(this, "OnEnable"); }
		internal override void DoDisable() { Messages.Send(this, "OnDisable"); }
		internal override void DoDestroy() { Messages.Send(this, "OnDestroy"); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			object r = Messages.Call(this, methodName, value, value != null, true, out _);
			if (r is IEnumerator e) return Coroutines.Start(this, e, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(c => c.owner == this && c.method == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(c => c.owner == this); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, Math.Max(repeatRate, 1e-4f)); }
		public void CancelInvoke() { Invokes.list.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Invokes.list.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	static class Coroutines {
		internal static List<Coroutine> list = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method) {
			// A null routine quietly gives a null Coroutine in this stub, while Unity's
			// StartCoroutine throws a NullReferenceException for it.
			if (routine == null) return null;
			if (!owner.gameObject.Live) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			list.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(Predicate<Coroutine> match) {
			foreach (Coroutine c in list) if (match(c)) c.done = true;
			list.RemoveAll(match);
		}

		static void Advance(Coroutine c) {
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) { Debug.LogException(e); c.done = true; list.Remove(c); return; }
				if (c.done) return;
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; list.Remove(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame) {
			if (c.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is AsyncOperation op) return op.isDone;
			if (c.wait is WaitForSeconds) return Time.time >= c.until && Time.frameCount > c.frame;
			return Time.frameCount > c.frame;
		}

		internal static void Run(bool endOfFrame) {
			foreach (Coroutine c in list.ToArray())
				if (!c.done && Ready(c, endOfFrame)) Advance(c);
		}
	}

	static class Invokes {
		internal class Entry { internal MonoBehaviour owner; internal string method; internal float due, repeat; }
		internal static List<Entry> list = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float time, float repeat) {
			list.Add(new Entry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void Run() {
			foreach (Entry e in list.ToArray()) {
				for (int n = 0; n < 100 && list.Contains(e) && Time.time >= e.due; n++) {
					if (e.repeat > 0) e.due += e.repeat; else list.Remove(e);
					if (!Object.Alive(e.owner)) { list.Remove(e); break; }
					if (!Messages.Send(e.owner, e.method))
						Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				}
			}
		}
	}
}
