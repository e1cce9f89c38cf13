using System;
using System.Collections.Generic;
using UnityEngine;

public static class Util {
	static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
	static readonly string[] romanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

	static Transform shaken;
	static Vector3 shakeOrigin;
	static int shakes;

	public static Camera MainCamera {
		get { return WorldRoot.Instance != null ? WorldRoot.Instance.mainCamera : Camera.main; }
	}

	public static Camera InterfaceCamera {
		get { return WorldRoot.Instance != null ? WorldRoot.Instance.uiCamera : Camera.main; }
	}

	/// <summary>
	/// Direction angle in radians, counter-clockwise from +x.
	/// </summary>
	public static float Angle(Vector3 direction) {
		return (float)Math.Atan2(direction.y, direction.x);
	}

	public static Quaternion Rotation(Vector3 direction) {
		return Quaternion.Euler(0, 0, Angle(direction) * Mathf.Rad2Deg);
	}

	public static void ChangeSprite(exSprite sprite, string name) {
		sprite.name = name;
	}

	/// <summary>
	/// Children are detached at once and destroyed, so a following layout no longer sees them.
	/// </summary>
	public static void ClearChildren(this Transform parent) {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in parent) {
			children.Add(child);
		}
		foreach (Transform child in children) {
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	public static Vector2 Convert(Vector3 v) {
		return new Vector2(v.x, v.y);
	}

	public static Vector3 TruncZ(Vector3 v) {
		return new Vector3(v.x, v.y, 0);
	}

	public static float Distance2D(Vector3 a, Vector3 b) {
		return Vector2.Distance(Convert(a), Convert(b));
	}

	public static Vector3 GetWorldTouchPosition(int i) {
		return TruncZ(MainCamera.ScreenToWorldPoint(Input.GetTouch(i).position));
	}

	public static Vector3 GetWorldMousePosition() {
		return TruncZ(MainCamera.ScreenToWorldPoint(Input.mousePosition));
	}

	/// <summary>
	/// Pointer position in the local space of the game menu, where the power target marker lives.
	/// </summary>
	public static Vector3 GetUIMousePosition() {
		return TruncZ(GameMenu.instance.transform.InverseTransformPoint(InterfaceCamera.ScreenToWorldPoint(Input.mousePosition)));
	}

	/// <summary>
	/// Seconds since 1970 (UTC).
	/// </summary>
	public static int Now {
		get { return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds; }
	}

	public static Color RGB(int r, int g, int b, int a = 255) {
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static T Random<T>(T[] items) {
		return items[UnityEngine.Random.Range(0, items.Length)];
	}

	/// <summary>
	/// The value moved by up to percent of itself either way: 10 with 0.2 gives 8 to 12.
	/// </summary>
	public static float RandomByPercent(this float value, float percent = 0.2f) {
		return value + value * UnityEngine.Random.Range(-percent, percent);
	}

	/// <summary>
	/// A random point on the unit circle.
	/// </summary>
	public static Vector3 RandomOnCircle {
		get {
			double angle = UnityEngine.Random.value * 2 * Math.PI;
			return new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle));
		}
	}

	public static bool RandomRoll(float probability) {
		return UnityEngine.Random.value < probability;
	}

	public static void RestartTween(UITweener tween) {
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public static Color SetAlpha(this Color color, float alpha) {
		color.a = alpha;
		return color;
	}

	/// <summary>
	/// Shakes the main camera for 0.4 s, fading out. Overlapping shakes share the rest position.
	/// </summary>
	public static void ShakeCamera(bool strong = false) {
		Transform cam = MainCamera.transform;
		if (shakes == 0 || shaken != cam) {
			shaken = cam;
			shakeOrigin = cam.localPosition;
			shakes = 0;
		}
		shakes++;
		float power = strong ? 12f : 5f;
		Exec.DoParam(0, 0.4f, (float t) => {
			cam.localPosition = shakeOrigin + RandomOnCircle * power * (1 - t);
		}, () => {
			if (--shakes == 0) {
				cam.localPosition = shakeOrigin;
			}
		});
	}

	public static string ToRoman(int n) {
		string roman = string.Empty;
		for (int i = 0; i < romanValues.Length; i++) {
			for (; n >= romanValues[i]; n -= romanValues[i]) {
				roman += romanDigits[i];
			}
		}
		return roman;
	}
}
