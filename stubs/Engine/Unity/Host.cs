// Stand-in for UnityEngine's player loop: the host's part (not Unity's API) that example/ and tests call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		public static void Frame() { Engine.Frame(); }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static bool RunUntil(Func<bool> done, float seconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!done())
			{
				if (sw.Elapsed.TotalSeconds > seconds) return done();
				Frame();
				Thread.Sleep(10);
			}
			return true;
		}

		// The active object of that name in the window on top (shown last, then made last); else, as a player taps what
		// they see, the nearest object with a UIButton at or above the active label on top that shows exactly that text.
		static GameObject Named(string name)
		{
			GameObject found = null, shown = null;
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
				{
					if (g.name == name && (found == null || g.shown >= found.shown)) found = g;
					foreach (UILabel l in g.GetComponents<UILabel>())
						if (l.enabled && l.text == name && (shown == null || g.shown >= shown.shown)) shown = g;
				}
			for (Transform t = found == null && shown != null ? shown.transform : null; t != null; t = t.parent)
				if (t.GetComponent<UIButton>() != null) return t.gameObject;
			return found;
		}

		// As NGUI's camera: OnPress(true) and OnPress(false) (a tap), the button's onClick delegates, then OnClick.
		public static bool Click(string objectName)
		{
			GameObject g = Named(objectName);
			if (g == null) return false;
			UIButton button = g.GetComponent<UIButton>();
			if (button != null && !button.isEnabled) return false;
			g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (button != null) Safe(() => EventDelegate.Execute(button.onClick));
			g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		// Sets the UIInput's value (which fires its onChange), then submits it.
		public static bool Type(string objectName, string text)
		{
			GameObject g = Named(objectName);
			UIInput input = g == null ? null : g.GetComponent<UIInput>();
			if (input == null) return false;
			Safe(() => input.value = text);
			Safe(() => EventDelegate.Execute(input.onSubmit));
			return true;
		}

		// Handlers' exceptions are logged, as Unity does.
		static void Safe(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogError(e.InnerException ?? e); }
		}

		public static List<string> ScreenText()
		{
			List<string> list = new List<string>();
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (UILabel l in g.GetComponents<UILabel>())
						if (l.enabled && !string.IsNullOrEmpty(l.text)) list.Add(l.text);
			return list;
		}

		// The names of the active, enabled buttons.
		public static List<string> Buttons()
		{
			List<string> list = new List<string>();
			foreach (GameObject g in Engine.objects)
			{
				UIButton b = g.activeInHierarchy ? g.GetComponent<UIButton>() : null;
				if (b != null && b.enabled && b.isEnabled) list.Add(g.name);
			}
			return list;
		}

		public static void ClickGui(string caption) { Engine.guiClicks.Add(caption); }

		public static void Reset() { Engine.Reset(); }
	}
}
