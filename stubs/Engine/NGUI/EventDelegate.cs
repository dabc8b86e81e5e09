// Stand-in for NGUI's EventDelegate (NGUI UI toolkit), plain: a callback, or a target MonoBehaviour, a method name and its arguments.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A view (prefab) lists a button's delegates by target, method name and literal arguments, as NGUI's inspector does.
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;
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
		object[] given = parameters ?? new object[0];
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length < given.Length || (ps.Length > given.Length && !ps[given.Length].IsOptional)) continue;
				// the arguments in order, converted to the parameters' types; a parameter left over takes its default
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					args[i] = i >= given.Length ? ps[i].DefaultValue
						: given[i] is IConvertible && !ps[i].ParameterType.IsInstanceOfType(given[i]) ? Convert.ChangeType(given[i], ps[i].ParameterType) : given[i];
				m.Invoke(target, args);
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
