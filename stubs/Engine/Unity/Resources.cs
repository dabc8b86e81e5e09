// Stand-in for UnityEngine.Resources (Unity engine): views are JSON files (see CONVENTIONS); missing art is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 8, height = 8;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// Objects and components come only from a JSON view file under Resources beside
				// the program, built once per path and then cached, whereas Unity loads them from
				// assets built into the player.
				GameObject g = File.Exists(file + ".json") ? View(path, file + ".json") : null;
				return g == null || type == typeof(Object) || type == typeof(GameObject) ? (Object)g : g.GetComponent(type);
			}
			Object o;
			string key = path + ":" + type.Name;
			if (cache.TryGetValue(key, out o)) return o;
			// Any other type is never read from disk: a new blank instance is made (an 8 by 8
			// Texture2D for textures) and cached per path and type, so a missing asset still gives
			// an object, unlike Unity, which returns null.
			o = (Object)(type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(8, 8) : Activator.CreateInstance(type, true));
			o.name = Path.GetFileName(path);
			cache[key] = o;
			return o;
		}

		// A view: children first, then components in order; listed fields set before the auto-fill. The template stays inactive.
		static GameObject View(string path, string file)
		{
			Object cached;
			if (cache.TryGetValue(path, out cached)) return (GameObject)cached;
			JsonElement json;
			try { json = JsonDocument.Parse(File.ReadAllText(file)).RootElement; }
			catch (JsonException e) { throw new InvalidDataException(file + ": " + e.Message, e); }
			List<KeyValuePair<Component, JsonElement>> made = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root = Build(json, null, made);
			cache[path] = root;
			foreach (KeyValuePair<Component, JsonElement> p in made)
				foreach (JsonProperty f in p.Value.EnumerateObject()) Set(p.Key, f.Name, f.Value, root);
			foreach (KeyValuePair<Component, JsonElement> p in made) Engine.AutoFill(p.Key);
			return root;
		}

		static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> made)
		{
			JsonElement v;
			GameObject g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			if (e.TryGetProperty("active", out v)) g.activeRaw = v.GetBoolean();
			if (parent != null) g.transform.SetParent(parent, false);
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Build(c, g.transform, made);
			if (e.TryGetProperty("components", out v))
				foreach (JsonProperty c in v.EnumerateObject())
				{
					Type t = FindType(c.Name);
					if (t == null) Debug.LogError("Resources: no component type " + c.Name);
					else made.Add(new KeyValuePair<Component, JsonElement>(Engine.NewComponent(g, t), c.Value));
				}
			return g;
		}

		static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) found = t;
			}
			return types[name] = found;
		}

		// Sets a field (any visibility, base classes too) or a property of the object.
		static void Set(object target, string name, JsonElement value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, Value(value, f.FieldType, root));
					return;
				}
			}
			PropertyInfo p = target.GetType().GetProperty(name, All);
			if (p != null && p.CanWrite) p.SetValue(target, Value(value, p.PropertyType, root));
			else Debug.LogError("Resources: no field " + name + " in " + target.GetType().Name);
		}

		static object Value(JsonElement e, Type t, GameObject root)
		{
			JsonElement v;
			switch (e.ValueKind)
			{
				case JsonValueKind.String:
					if (t.IsEnum) return Enum.Parse(t, e.GetString(), true);
					return t == typeof(string) || t == typeof(object) ? e.GetString() : Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
				case JsonValueKind.Number:
					if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
					return Convert.ChangeType(e.GetDecimal(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
				case JsonValueKind.True:
				case JsonValueKind.False:
					return e.GetBoolean();
				case JsonValueKind.Array:
					Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
					foreach (JsonElement i in e.EnumerateArray()) list.Add(Value(i, et, root));
					if (!t.IsArray) return list;
					Array a = Array.CreateInstance(et, list.Count);
					list.CopyTo(a, 0);
					return a;
				case JsonValueKind.Object:
					if (e.TryGetProperty("view", out v)) return Ref(Load(v.GetString(), typeof(GameObject)) as GameObject, t);
					// a scene object, by the type of its component (as the scene's ServerControl, GameControl, GameObjectProvider)
					if (e.TryGetProperty("scene", out v)) return Object.FindObjectOfType(FindType(v.GetString()));
					// a component that is not the object's first: named by its type
					if (e.TryGetProperty("component", out v)) t = FindType(v.GetString());
					if (e.TryGetProperty("child", out v))
						return Ref(v.GetString() == "" ? root : root.transform.Find(v.GetString()) == null ? null : root.transform.Find(v.GetString()).gameObject, t);
					object o = Activator.CreateInstance(t, true);
					foreach (JsonProperty p in e.EnumerateObject()) Set(o, p.Name, p.Value, root);
					return o;
			}
			return null;
		}

		static object Ref(GameObject g, Type t)
		{
			if (g == null) Debug.LogError("Resources: a view reference is missing");
			if (g == null || t.IsAssignableFrom(typeof(GameObject))) return g;
			return g.GetComponent(t);
		}
	}
}
