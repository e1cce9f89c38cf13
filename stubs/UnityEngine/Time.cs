// Stand-in for the Unity engine's API, written for this project: frame time and the log.
using System;

namespace UnityEngine {
	public static class Time {
		static double now, real;
		static float scale = 1;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Mirrors the last frame's scaled step here, unlike Unity, where it is its own fixed
		/// physics step, settable and independent of frame length.
		/// </summary>
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

		internal static void Advance(float dt) {
			frameCount++;
			real += dt;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			now += deltaTime;
		}
		internal static void Reset() { now = real = 0; scale = 1; deltaTime = unscaledDeltaTime = 0; frameCount = 0; }
	}

	public static class Debug {
		static void Write(string prefix, object message) { Engine.onLog?.Invoke(prefix + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Error: ", e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
	}
}
