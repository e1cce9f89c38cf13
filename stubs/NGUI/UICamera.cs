// Stand-in for the UI library's event camera, written for this project: the host sets the
// object under the finger.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static GameObject hoveredObject;
}
