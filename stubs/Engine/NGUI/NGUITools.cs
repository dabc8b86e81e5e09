// Stand-in for NGUI's NGUITools and Localization (NGUI UI toolkit), plain: only the members the client calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A plain field that starts at 1 and lives only in memory in this stub, unlike NGUI's
	/// property, which loads and saves the volume through PlayerPrefs.
	/// </summary>
	public static float soundVolume = 1f;

	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}

	// Detaches a GameObject from its parent at once (as NGUI does), then destroys it.
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		// This stub always calls Object.Destroy, whereas NGUI calls DestroyImmediate when the
		// application is not playing.
		UnityEngine.Object.Destroy(obj);
	}
}

// Reads Resources/Localization.txt beside the assembly: NGUI's CSV, header "KEY,English,...", then "key,text,...".
public static class Localization
{
	public static string language = "English";
	static string[] mLanguages;
	static Dictionary<string, string[]> mDict;

	public static string Get(string key)
	{
		if (mDict == null) Load();
		string[] vals;
		if (key == null || !mDict.TryGetValue(key, out vals)) return key;
		int i = Array.IndexOf(mLanguages, language);
		if (i < 0 || i >= vals.Length) i = 0;
		return vals.Length > 0 ? vals[i] : key;
	}

	static void Load()
	{
		mDict = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		if (!File.Exists(path)) return;
		List<string[]> rows = ReadCsv(File.ReadAllText(path));
		for (int r = 0; r < rows.Count; r++)
		{
			string[] row = rows[r];
			if (row.Length < 2 || row[0].Length == 0) continue;
			string[] vals = new string[row.Length - 1];
			for (int i = 0; i < vals.Length; i++) vals[i] = row[i + 1].Replace("\\n", "\n");
			if (mLanguages.Length == 0) mLanguages = vals;
			else mDict[row[0]] = vals;
		}
	}

	static List<string[]> ReadCsv(string s)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= s.Length; i++)
		{
			char c = i < s.Length ? s[i] : '\n';
			if (quoted)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"') { sb.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(sb.ToString()); sb.Clear(); }
			else if (c == '\n')
			{
				row.Add(sb.ToString().TrimEnd('\r'));
				sb.Clear();
				rows.Add(row.ToArray());
				row.Clear();
			}
			else sb.Append(c);
		}
		return rows;
	}
}
