using UnityEngine;

/// <summary>
/// Prepared by PrepareManager before play; one it missed, made later, prepares itself in Start.
/// </summary>
public class PreparableObject : MonoBehaviour {
	protected bool isPrepared;

	protected virtual void Awake() {
		PrepareManager.Register(this);
	}

	protected virtual void Start() {
		if (PrepareManager.finished && !isPrepared) {
			Prepare();
			OnAllPrepared();
		}
	}

	protected virtual void OnDestroy() {
		PrepareManager.UnRegister(this);
	}

	/// <summary>
	/// Overrides call this base, which marks the object prepared.
	/// </summary>
	public virtual void Prepare() {
		isPrepared = true;
	}

	public virtual void OnAllPrepared() {
	}
}
