// Stand-in for the path tweening library's named paths, written for this project. Paths are
// scene data, so the host registers them by name.
using UnityEngine;
using System.Collections.Generic;

public static class iTweenPath {
	static Dictionary<string, Vector3[]> paths = new Dictionary<string, Vector3[]>();

	public static void Register(string name, Vector3[] nodes) {
		paths[name] = (Vector3[])nodes.Clone();
	}

	// A fresh copy each call, so callers may change it.
	public static Vector3[] GetPath(string name) {
		Vector3[] nodes;
		if (paths.TryGetValue(name, out nodes)) return (Vector3[])nodes.Clone();
		Debug.LogError("No path named " + name);
		return null;
	}
}
