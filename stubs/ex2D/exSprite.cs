// Stand-in for the 2D sprite library's components, written for this project: they keep their
// state only.
using UnityEngine;

public class exSprite : MonoBehaviour {
	public Color color = Color.white;
	public float width = 100f;
	public float height = 100f;
	public bool customSize;
}

public class exSpriteAnimation : MonoBehaviour {
	public void PlayDefault() {
	}
}
