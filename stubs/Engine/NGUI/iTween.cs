// Stand-in for iTween (tween library), plain: MoveTo/RotateTo/ScaleTo set the end value once "time" has passed, then send "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
		easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	enum Kind { Move, Rotate, Scale }

	Kind kind;
	Hashtable args;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
	}

	void Update()
	{
		// No in-between values are set, and keys such as delay and easetype are ignored; iTween
		// moves gradually along the ease and waits out any delay first.
		elapsed += Time.deltaTime;
		if (elapsed < (args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f)) return;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		if (kind == Kind.Move)
		{
			Vector3[] path = args["path"] as Vector3[];
			Vector3 v = path != null ? path[path.Length - 1] : (Vector3)args["position"];
			if (local) transform.localPosition = v;
			else transform.position = v;
		}
		else if (kind == Kind.Rotate)
		{
			if (local) transform.localEulerAngles = (Vector3)args["rotation"];
			else transform.eulerAngles = (Vector3)args["rotation"];
		}
		else transform.localScale = (Vector3)args["scale"];
		Destroy(this);
		string method = args["oncomplete"] as string;
		if (method == null) return;
		GameObject go = args["oncompletetarget"] as GameObject ?? gameObject;
		object param = args["oncompleteparams"];
		if (param == null) go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}
}
