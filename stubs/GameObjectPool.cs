// Stand-in for the GameObjectPool library: copies of a prefab made with Instantiate, handed out again once put back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool
{
	GameObject prefab;
	int capacity;
	Action<GameObject> initialiser;
	List<GameObject> items = new List<GameObject>();

	public GameObjectPool(GameObject prefab, int capacity, Action<GameObject> initialiser, bool setActiveRecursively)
	{
		this.prefab = prefab;
		this.capacity = capacity;
		this.initialiser = initialiser;
	}

	/// <summary>Reuses an inactive copy or makes a new one, up to capacity; null when all are in use.</summary>
	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		items.RemoveAll(g => g == null);
		GameObject go = items.Find(g => !g.activeSelf);
		if (go == null) {
			if (items.Count >= capacity) {
				return null;
			}
			go = (GameObject)GameObject.Instantiate(prefab, position, rotation);
			items.Add(go);
			if (initialiser != null) {
				initialiser(go);
			}
		}
		go.transform.position = position;
		go.transform.localRotation = rotation;
		go.SetActive(true);
		return go;
	}

	public void ForEach(Action<GameObject> action, bool activeOnly)
	{
		foreach (GameObject go in items.ToArray()) {
			if (go != null && (!activeOnly || go.activeSelf)) {
				action(go);
			}
		}
	}

	/// <summary>Puts a copy back for reuse.</summary>
	public void Destroy(GameObject go)
	{
		go.SetActive(false);
	}
}
