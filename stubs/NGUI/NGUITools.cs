// Stands in for NGUI's NGUITools: helpers that add children to UI objects and destroy them.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Makes a copy of the prefab as a child of the parent, at the parent's origin with no rotation and unit scale.</summary>
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = (prefab != null) ? Object.Instantiate(prefab) : new GameObject();
		return AddChildWithoutInstantiate(parent, go);
	}

	/// <summary>Puts an existing object under the parent as AddChild puts a new one, and returns it.</summary>
	public static GameObject AddChildWithoutInstantiate (GameObject parent, GameObject go)
	{
		if (go == null) return null;
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Destroys the object; a game object is first taken off its parent so it no longer counts among the children.</summary>
	public static void Destroy (Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
