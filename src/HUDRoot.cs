using UnityEngine;

/// <summary>
/// Floating texts and warning pointers over the game world.
/// </summary>
public class HUDRoot : MonoBehaviour {
	const float messageTime = 1.5f;
	const float messageRise = 60f;
	const float pointerTime = 1.5f;

	static HUDRoot instance;

	// set from editor
	public GameObject messagePrefab;
	public GameObject pointerPrefab;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Text over target, shifted by (offsetX, offsetY), that rises and fades out.
	/// </summary>
	public static void ShowMessage(string text, Color color, Transform target, float offsetX, float offsetY) {
		GameObject message = NGUITools.AddChild(instance.gameObject, instance.messagePrefab);
		UILabel label = message.GetComponent<UILabel>();
		label.text = text;
		label.color = color;
		message.AddComponent<UIFollowTarget>().InitStatic(target, new Vector2(offsetX, offsetY));
		Vector3 start = message.transform.localPosition;
		Exec.DoParam(0, messageTime, (float t) => {
			message.transform.localPosition = start + new Vector3(0, messageRise * t);
			label.color = color.SetAlpha(1 - t);
		}, () => Destroy(message));
	}

	/// <summary>
	/// Marks the right screen edge at world height y for a moment.
	/// </summary>
	public static void PutPointer(float y) {
		GameObject pointer = NGUITools.AddChild(instance.gameObject, instance.pointerPrefab);
		pointer.transform.position = UIFollowTarget.UIPosition(new Vector3(WorldRoot.Right, y));
		Destroy(pointer, pointerTime);
	}
}
