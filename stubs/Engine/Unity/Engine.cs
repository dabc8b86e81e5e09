// Stand-in for UnityEngine (Unity engine), plain: the engine's inside: lifecycle, coroutines, destroy, instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object current;
		internal Coroutine sub;
		internal float wakeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only ever 0 or 1 here, while Unity reports fractional progress as the
		/// operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string> guiClicks = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Methods by name, private ones too, the most derived first; cached per type.
		static MethodInfo Find(Type type, string name, int args)
		{
			(Type, string, int) key = (type, name, args);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Declared))
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters) { m = mi; break; }
			methods[key] = m;
			return m;
		}

		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (Exception e) { Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString()); }
			return null;
		}

		internal static object Call(Component c, string name)
		{
			MethodInfo m = Find(c.GetType(), name, 0);
			return m == null ? null : Run(m, c, null);
		}

		// Calls name(value) or name() as SendMessage does; false when there is no such method.
		internal static bool TryInvoke(object target, string name, object value, out object result)
		{
			MethodInfo one = Find(target.GetType(), name, 1), none = Find(target.GetType(), name, 0);
			MethodInfo m = value != null ? one ?? none : none ?? one;
			result = null;
			if (m == null) return false;
			result = Run(m, target, m == none ? null : new object[] { value });
			return true;
		}

		internal static object Invoke(object target, string name, object value, bool mustExist)
		{
			object result;
			if (!TryInvoke(target, name, value, out result) && mustExist) Debug.LogError("Method " + name + " not found on " + target);
			return result;
		}

		internal static bool Send(GameObject g, string name, object value)
		{
			bool found = false;
			if (!g.activeInHierarchy) return false;
			foreach (Component c in g.components.ToArray())
			{
				object r;
				if (c is MonoBehaviour && !c.destroyed && TryInvoke(c, name, value, out r)) found = true;
			}
			return found;
		}

		internal static Component NewComponent(GameObject g, Type type)
		{
			if (type == typeof(Transform)) return g.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			return c;
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			Component c = NewComponent(g, type);
			Wake(c);
			return c;
		}

		// A loaded scene gives each null public GameObject / Component field a child object carrying it: a view's at
		// load, another's just before its first Awake (so fields set while its object is inactive stay). Those made at
		// Awake wake after it, as a scene's objects wake once all are loaded.
		static int fillDepth;
		/// <summary>
		/// Unity leaves an unassigned component or GameObject field null; this stub instead builds
		/// a child object holding it, nesting at most three levels deep, and leaves null any type
		/// with a static field of its own type.
		/// </summary>
		internal static List<GameObject> AutoFill(Component c)
		{
			List<GameObject> made = new List<GameObject>();
			if (fillDepth >= 3) return made;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type ft = f.FieldType;
				bool comp = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
				// As Unity's serializer: a list, an array or a [Serializable] class is never null in a loaded object.
				if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (!comp && ft != typeof(GameObject) && ft.IsClass && !ft.IsAbstract && ft != typeof(string) && !typeof(Delegate).IsAssignableFrom(ft) && !typeof(Object).IsAssignableFrom(ft)
					&& (ft.IsSerializable && ft.Assembly == typeof(Engine).Assembly || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(ft));
				// A type that keeps a static instance of itself is the scene's one object (a manager), not a part: left null.
				if (ft != typeof(GameObject) && (!comp || Array.Exists(ft.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic), sf => sf.FieldType == ft))) continue;
				fillDepth++;
				try
				{
					GameObject child = new GameObject(f.Name, c.go.asset);
					if (!c.go.asset) { child.sleeping = true; made.Add(child); }
					child.transform.SetParent(c.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else
					{
						Component part = AddComponent(child, ft);
						f.SetValue(c, part);
						made.AddRange(AutoFill(part));
					}
				}
				finally { fillDepth--; }
			}
			return made;
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		// Each object remembers when it was last shown: the window shown last is the one on top.
		static int shownCount;
		static void Activate(GameObject g)
		{
			g.shown = ++shownCount;
			foreach (Component c in g.components.ToArray()) Wake(c);
			foreach (Transform t in g.transform.children.ToArray()) Activate(t.go);
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Sleep(c, true);
			foreach (Transform t in g.transform.children.ToArray()) Deactivate(t.go);
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				List<GameObject> made = AutoFill(c);
				Call(c, "Awake");
				foreach (GameObject child in made)
				{
					child.sleeping = false;
					if (child.activeInHierarchy) Activate(child);
				}
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !b.enabledCalled && !c.destroyed && c.go.activeInHierarchy)
			{
				b.enabledCalled = true;
				Call(c, "OnEnable");
			}
		}

		internal static void Sleep(Component c, bool stopCoroutines)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledCalled)
			{
				b.enabledCalled = false;
				Call(c, "OnDisable");
			}
			if (stopCoroutines && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
		}

		internal static void Destroy(Object o, float t)
		{
			if (o != null) doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (c is Transform) g = c.go;
			if (g != null)
			{
				if (g.activeInHierarchy) Deactivate(g);
				Kill(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.RemoveAll(x => x.destroyed);
				return;
			}
			Sleep(c, true);
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		static void Kill(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.go);
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		// Coroutines: run to the first yield now, then resumed by the frame loop.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.method = method;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			co.sub = null;
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				co.done = true;
				Debug.LogError(e.ToString());
				return;
			}
			object y = co.routine.Current;
			co.current = y;
			if (y is WaitForSeconds) co.wakeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.sub = (Coroutine)y;
			else if (y is IEnumerator) co.sub = StartCoroutine(co.owner, (IEnumerator)y, null);
		}

		static bool Ready(Coroutine co)
		{
			object y = co.current;
			if (co.frame == Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.time >= co.wakeAt;
			if (y is WWW) return ((WWW)y).isDone;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return co.sub == null || co.sub.done;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && (co.owner.destroyed || !co.owner.go.activeInHierarchy)) co.done = true;
				if (!co.done && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
		}

		// The frame loop, in Unity's order.
		internal static void Frame()
		{
			Time.Advance();
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour b in Live())
				{
					if (b.started || !b.awoken || !b.isActiveAndEnabled || b.destroyed) continue;
					b.started = any = true;
					IEnumerator e = Call(b, "Start") as IEnumerator;
					if (e != null) StartCoroutine(b, e, "Start");
				}
			}
			Each("Update");
			RunCoroutines();
			Each("LateUpdate");
			// OnGUI runs once per frame here; Unity calls it several times a frame, once for each
			// GUI event such as layout and repaint.
			Each("OnGUI");
			while (true)
			{
				int i = doomed.FindIndex(p => p.Value <= Time.time);
				if (i < 0) break;
				Object o = doomed[i].Key;
				doomed.RemoveAt(i);
				DestroyNow(o);
			}
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour b in Live())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, name);
		}

		// Instantiate: a deep copy of the tree; serialized fields copied, references inside the tree re-pointed.
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Behaviour)
				{
					((Behaviour)p.Value).enabledRaw = ((Behaviour)p.Key).enabled;
					CopyFields(p.Key, p.Value, map, 0);
				}
			copy.SetActive(src.activeSelf);
			return map[original];
		}

		static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name);
			if (parent == null) g.SetActive(false);
			else
			{
				g.activeRaw = s.activeSelf;
				g.transform.SetParent(parent, false);
			}
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			map[s] = g;
			foreach (Component c in s.components) if (!c.destroyed) map[c] = NewComponent(g, c.GetType());
			foreach (Transform t in s.transform.children) Clone(t.go, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					object v = f.GetValue(from);
					if (Copy(ref v, f.FieldType, map, depth)) f.SetValue(to, v);
				}
		}

		// False for what Unity does not serialize (the field keeps the copy's own value).
		static bool Copy(ref object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return true;
			Object o = v as Object;
			if (o != null)
			{
				Object c;
				if (map.TryGetValue(o, out c)) v = c;
				return true;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
				{
					object e = a.GetValue(i);
					if (!Copy(ref e, type.GetElementType(), map, depth)) return false;
					a.SetValue(e, i);
				}
				v = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e = item;
					if (!Copy(ref e, type.GetGenericArguments()[0], map, depth)) return false;
					l.Add(e);
				}
				v = l;
				return true;
			}
			// A nested serializable class is copied only up to six levels deep here, and a deeper
			// one keeps the copy's own value; Unity's serializer goes ten levels deep.
			if (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsGenericType || typeof(Delegate).IsAssignableFrom(type) || depth > 5) return false;
			Type vt = v.GetType();
			object n = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			CopyFields(v, n, map, depth + 1);
			v = n;
			return true;
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			guiClicks.Clear();
			Resources.cache.Clear();
		}
	}
}
