using System;
using UnityEngine;

// The base of the windows: Startup shows the window with its argument, Quit hides it (and calls the Action
// given to Startup, if any), Kill destroys it. Awake and OnEnable hand on to DoAwake and DoEnable.
public class DCObject : MonoBehaviour
{
	protected object arg;
	Action onQuit;

	void Awake()
	{
		DoAwake();
	}

	void OnEnable()
	{
		DoEnable();
	}

	public virtual void DoAwake()
	{
	}

	public virtual void DoEnable()
	{
	}

	public virtual void Startup()
	{
		gameObject.SetActive(true);
	}

	public virtual void Startup(object arg)
	{
		this.arg = arg;
		Startup();
	}

	public virtual void Startup(object arg, Action callback)
	{
		onQuit = callback;
		Startup(arg);
	}

	public virtual void Quit()
	{
		gameObject.SetActive(false);
		Action callback = onQuit;
		onQuit = null;
		if (callback != null)
			callback();
	}

	public virtual void Kill()
	{
		Destroy(gameObject);
	}

	public virtual T GetValue<T>(string key)
	{
		return default(T);
	}
}
