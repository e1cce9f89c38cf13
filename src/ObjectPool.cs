using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive copies of a prefab under a parent; Spawn activates one and makes more when none is free.
/// </summary>
public class ObjectPool<T> where T : RecyclableObject {
	GameObject parent, prefab;
	Queue<T> free = new Queue<T>();

	public ObjectPool(GameObject parent, GameObject prefab, int size) {
		this.parent = parent;
		this.prefab = prefab;
		for (int i = 0; i < size; i++) Return(Create());
	}

	T Create() {
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		var obj = go.GetComponent<T>();
		obj.OnCreate(Return);
		return obj;
	}

	void Return(RecyclableObject obj) {
		var t = (T)obj;
		if (free.Contains(t)) return;
		obj.gameObject.SetActive(false);
		free.Enqueue(t);
	}

	public T Spawn() {
		var obj = free.Count > 0 ? free.Dequeue() : Create();
		obj.transform.localPosition = Vector3.zero;
		obj.gameObject.SetActive(true);
		return obj;
	}
}
