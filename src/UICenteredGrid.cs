using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the active children in rows of maxPerLine cells, each row centred on this object.
/// </summary>
public class UICenteredGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 4;

	public void Reposition() {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				children.Add(child);
			}
		}
		for (int i = 0; i < children.Count; i++) {
			int row = i / maxPerLine;
			int inRow = Mathf.Min(maxPerLine, children.Count - row * maxPerLine);
			float x = (i % maxPerLine - (inRow - 1) * 0.5f) * cellWidth;
			children[i].localPosition = new Vector3(x, -row * cellHeight, 0);
		}
	}
}
