// Stand-in for the Unity engine's API, written for this project: touches and mouse, as the host sets them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input {
		static Touch[] touches = new Touch[0], next;
		static Vector3 mouse;
		static bool pressed;
		static int changeFrame = -1;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Touch[] GetTouches() { return (Touch[])touches.Clone(); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && Time.frameCount == changeFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && Time.frameCount == changeFrame; }

		// Stand-in only: the mouse (button 0) at screenPos; Down/Up report the change during the next frame.
		public static void SetMouse(Vector3 screenPos, bool isPressed) {
			mouse = screenPos;
			if (pressed != isPressed) changeFrame = Time.frameCount + 1;
			pressed = isPressed;
		}

		// Stand-in only: the fingers now on the screen (none for an empty call); phases follow from the frames before.
		public static void SetTouches(params Vector2[] screenPositions) {
			Touch[] t = new Touch[screenPositions.Length];
			for (int i = 0; i < t.Length; i++) {
				bool had = i < touches.Length;
				Vector2 before = had ? touches[i].position : screenPositions[i];
				t[i] = new Touch {
					fingerId = i, position = screenPositions[i], tapCount = 1, deltaPosition = screenPositions[i] - before,
					phase = !had ? TouchPhase.Began : before == screenPositions[i] ? TouchPhase.Stationary : TouchPhase.Moved
				};
			}
			touches = t;
			next = null;
		}

		internal static void NewFrame() {
			// A Began or Moved phase lasts one frame; after that the finger is stationary.
			if (next != null) touches = next;
			next = Array.ConvertAll(touches, t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; });
		}

		internal static void Clear() { touches = new Touch[0]; next = null; mouse = Vector3.zero; pressed = false; changeFrame = -1; }
	}
}
