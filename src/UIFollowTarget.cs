using UnityEngine;

/// <summary>
/// Places a UI object over a world object once. Added at run time, so it finds the cameras itself.
/// </summary>
public class UIFollowTarget : MonoBehaviour {

	/// <summary>
	/// The offset is in the UI object's local units.
	/// </summary>
	public void InitStatic(Transform target, Vector2 offset) {
		transform.position = UIPosition(target.position);
		Vector3 local = transform.localPosition;
		transform.localPosition = new Vector3(local.x + offset.x, local.y + offset.y, 0);
	}

	/// <summary>
	/// The UI camera's world point that shows over the given game world point.
	/// </summary>
	public static Vector3 UIPosition(Vector3 world) {
		return Util.InterfaceCamera.ScreenToWorldPoint(Util.MainCamera.WorldToScreenPoint(world));
	}
}
