using System;

// Event holders of the framework. Structs, so that a field used without initialisation works:
// X.OnAction += handler; X.DoAction(args) calls the handlers, and does nothing when there are none.
public struct DCAction
{
	public event Action OnAction;

	public void DoAction()
	{
		if (OnAction != null)
			OnAction();
	}
}

public struct DCAction<T>
{
	public event Action<T> OnAction;
	public event Action JustAction;		// for listeners that do not need the argument

	public void DoAction(T arg)
	{
		if (OnAction != null)
			OnAction(arg);
		if (JustAction != null)
			JustAction();
	}
}

public struct DCAction<T1, T2>
{
	public event Action<T1, T2> OnAction;

	public void DoAction(T1 arg1, T2 arg2)
	{
		if (OnAction != null)
			OnAction(arg1, arg2);
	}
}
