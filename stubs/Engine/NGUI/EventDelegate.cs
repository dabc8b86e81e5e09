// Stand-in for NGUI's EventDelegate (NGUI UI toolkit), plain: a callback, or a target MonoBehaviour and a method name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A view (prefab) lists a button's delegates by target and method name, as NGUI's inspector does.
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(target, null);
				return;
			}
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null) d.Execute();
		}
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return mCallback == d.mCallback;
		return ReferenceEquals(target, d.target) && methodName == d.methodName;
	}

	public override int GetHashCode()
	{
		return methodName == null ? 0 : methodName.GetHashCode();
	}
}
