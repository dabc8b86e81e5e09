using System;
using System.Collections.Generic;
using UnityEngine;

// The registry of named windows. GetObject(name) gives the object of that name: one already known, a child of the
// provider, an active scene object, else a copy of the view Resources/name made under the provider (active as the
// view says). StartupObject / QuitObject / KillObject start, quit and destroy a named object; the Instance* calls make
// a new copy of a view under a parent (the provider when none), start it and remember it by its name.
public class GameObjectProvider : MonoBehaviour
{
	public static GameObjectProvider Instance;

	Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	void Awake()
	{
		Instance = this;
	}

	public GameObject GetObject(string name)
	{
		GameObject obj = Find(name);
		if (obj == null)
		{
			GameObject view = (GameObject)Resources.Load(name);
			obj = Spawn(name, view, null);
			obj.SetActive(view.activeSelf);
		}
		return obj;
	}

	GameObject Find(string name)
	{
		GameObject obj;
		if (!objects.TryGetValue(name, out obj) || obj == null)
		{
			Transform child = transform.Find(name);
			obj = child != null ? child.gameObject : GameObject.Find(name);
			if (obj != null)
				objects[name] = obj;
		}
		return obj;
	}

	// A copy of the view, inactive and known by name before it wakes (its Awake may ask for other objects).
	GameObject Spawn(string name, GameObject view, GameObject parent)
	{
		bool active = view.activeSelf;
		view.SetActive(false);
		GameObject obj = (GameObject)Instantiate(view);
		view.SetActive(active);
		obj.name = view.name;
		obj.transform.SetParent(parent == null ? transform : parent.transform, false);
		objects[name] = obj;
		return obj;
	}

	void Begin(GameObject obj, object arg, Action callback)
	{
		DCObject window = obj.GetComponent<DCObject>();
		if (window != null)
			window.Startup(arg, callback);
		else
			obj.SetActive(true);
	}

	public void StartupObject(string name, object arg = null, Action callback = null)
	{
		Begin(GetObject(name), arg, callback);
	}

	public void QuitObject(string name)
	{
		GameObject obj = GetObject(name);
		DCObject window = obj.GetComponent<DCObject>();
		if (window != null)
			window.Quit();
		else
			obj.SetActive(false);
	}

	public void KillObject(string name)
	{
		GameObject obj = Find(name);
		if (obj != null)
			KillObject(obj);
	}

	public void KillObject(GameObject obj)
	{
		foreach (KeyValuePair<string, GameObject> known in new List<KeyValuePair<string, GameObject>>(objects))
			if (known.Value == obj)
				objects.Remove(known.Key);
		DCObject window = obj.GetComponent<DCObject>();
		if (window != null)
			window.Kill();
		else
			Destroy(obj);
	}

	public GameObject InstancePrefab(GameObject prefab, object arg)
	{
		return InstancePrefabNGUI(prefab, arg);
	}

	public GameObject InstancePrefab(string name, object arg)
	{
		return InstancePrefabNGUI(name, arg);
	}

	public GameObject InstancePrefabNGUI(GameObject prefab, object arg)
	{
		return Make(prefab == null ? null : prefab.name, prefab, Vector3.zero, Quaternion.identity, arg, null, null, false);
	}

	public GameObject InstancePrefabNGUI(string name, object arg = null, Action callback = null, GameObject parent = null)
	{
		return InstancePrefabNGUI(name, Vector3.zero, Quaternion.identity, arg, callback, parent);
	}

	public GameObject InstancePrefabNGUI(string name, Vector3 position, Quaternion rotation, object arg = null, Action callback = null, GameObject parent = null, bool keepScale = false)
	{
		GameObject view = string.IsNullOrEmpty(name) ? null : (GameObject)Resources.Load(name);
		return Make(name, view, position, rotation, arg, callback, parent, keepScale);
	}

	public GameObject InstanceResourceNGUI(string path, Vector3 position, Quaternion rotation, object arg, Action callback, GameObject parent)
	{
		return InstancePrefabNGUI(path, position, rotation, arg, callback, parent);
	}

	// As NGUI's AddChild: placed at the local position under the parent, scale one unless kept; then started.
	GameObject Make(string name, GameObject view, Vector3 position, Quaternion rotation, object arg, Action callback, GameObject parent, bool keepScale)
	{
		if (view == null)
			return null;
		GameObject obj = Spawn(name, view, parent);
		obj.transform.localPosition = position;
		obj.transform.localRotation = rotation;
		if (!keepScale)
			obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		Begin(obj, arg, callback);
		return obj;
	}
}
