// Stand-in for the Unity engine's API, written for this project: touches and mouse, as the host sets them.
using System;

namespace UnityEngine {
	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		static Touch[] touches = new Touch[0];
		static Vector3 mouse;
		static bool pressed;
		static int changeFrame = -1;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && Time.frameCount == changeFrame; }

		// Stand-in only: the mouse (button 0) at screenPos; Up reports the change during the next frame.
		public static void SetMouse(Vector3 screenPos, bool isPressed) {
			mouse = screenPos;
			if (pressed != isPressed) changeFrame = Time.frameCount + 1;
			pressed = isPressed;
		}

		// Stand-in only: the fingers now on the screen (none for an empty call).
		public static void SetTouches(params Vector2[] screenPositions) {
			touches = Array.ConvertAll(screenPositions, p => new Touch { position = p });
		}

		internal static void Clear() { touches = new Touch[0]; mouse = Vector3.zero; pressed = false; changeFrame = -1; }
	}
}
