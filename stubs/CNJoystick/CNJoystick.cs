// Stand-in for the on-screen joystick, written for this project: the host moves and lifts it.
// Its delegate types are its own; anonymous methods and method groups subscribe as usual.
using UnityEngine;

public class CNJoystick : MonoBehaviour {
	public delegate void MoveHandler(Vector3 relative);
	public delegate void LiftHandler(out float lastPosition);

	public event MoveHandler JoystickMovedEvent;
	public event LiftHandler FingerLiftedEvent;

	// relative is -1..1 on each axis.
	public void Move(Vector3 relative) {
		if (JoystickMovedEvent != null) JoystickMovedEvent(relative);
	}

	public void Lift() {
		float lastPosition;
		if (FingerLiftedEvent != null) FingerLiftedEvent(out lastPosition);
	}
}
