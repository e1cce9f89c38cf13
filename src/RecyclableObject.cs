using UnityEngine;

/// <summary>
/// An object an ObjectPool made; Recycle hands it back to the pool.
/// </summary>
public class RecyclableObject : MonoBehaviour {
	RecycleDelegate onRecycle;

	public virtual void OnCreate(RecycleDelegate onRecycle) {
		this.onRecycle = onRecycle;
	}

	public virtual void Recycle() {
		OnRecycle();
		if (onRecycle != null) onRecycle(this);
	}

	protected virtual void OnRecycle() {
	}
}
