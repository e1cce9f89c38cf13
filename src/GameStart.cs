/*
 * Base for components that rebuild their display through an Init call.
 */
using UnityEngine;

public abstract class GameStart : MonoBehaviour
{
	public abstract void Init();
}
