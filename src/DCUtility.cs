using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

// Small helpers of the framework.
public static class DCUtility
{
	// Check items (checkDetails.itemCode) and the papers that make them, in the order of the check slots.
	static readonly string[] checkItems = { "I_1000036", "I_1000037", "I_1000038" };
	static readonly string[] checkPapers = { "I_1000039", "I_1000040", "I_1000041" };
	static readonly string[] units = { "", "K", "M", "B", "T" };

	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	// Sound effects: there is no audio here.
	public static void SoundPop(string soundName)
	{
	}

	public static void SoundPop(int number)
	{
		SoundPop(number.ToString());
	}

	public static void SoundPop(GameObject source, string soundName)
	{
		SoundPop(soundName);
	}

	// 1500 -> "1K" (or "1.5K" with isDecimal), 2000000 -> "2M".
	public static string IntToSimple(long value, bool isDecimal = false)
	{
		double number = value;
		int unit = 0;
		while (Math.Abs(number) >= 1000 && unit < units.Length - 1)
		{
			number /= 1000;
			unit++;
		}
		number = isDecimal ? Math.Floor(number * 10) / 10 : Math.Floor(number);
		return number.ToString(CultureInfo.InvariantCulture) + units[unit];
	}

	public static T DeepCopy<T>(T source)
	{
		return (T)Copy(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
	}

	static object Copy(object source, Dictionary<object, object> copies)
	{
		if (source == null || source is string || source is Delegate || source is UnityEngine.Object || source.GetType().IsPrimitive || source.GetType().IsEnum)
			return source;
		object copy;
		if (copies.TryGetValue(source, out copy))
			return copy;
		Array array = source as Array;
		copy = array != null ? array.Clone() : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
		copies[source] = copy;
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
				((Array)copy).SetValue(Copy(array.GetValue(i), copies), i);
			return copy;
		}
		for (Type type = source.GetType(); type != null; type = type.BaseType)
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				field.SetValue(copy, Copy(field.GetValue(source), copies));
		return copy;
	}

	public static int GetArrayIndex<T>(T[] array, T item)
	{
		return Array.IndexOf(array, item);
	}

	// The server's and the client's bet names are the names of BettingType ("Player", "Banker", "Tie", "PlayerPair", "BankerPair").
	public static BettingType GetBettingTypeFromString(string betType)
	{
		return (BettingType)Enum.Parse(typeof(BettingType), betType);
	}

	public static string GetStringFromBettingType(this BettingType betType)
	{
		return betType.ToString();
	}

	// The paper item that makes the given check.
	public static string GetCheckItemSelected(string checkItemCode)
	{
		return checkPapers[Array.IndexOf(checkItems, checkItemCode)];
	}

	// The check slot (0..2) of a paper item.
	public static int GetNumberToCheckItem(string paperItemCode)
	{
		return Array.IndexOf(checkPapers, paperItemCode);
	}

	// The bet insurance item of a round: 0 none, 1 half of the lost bet back, 2 all of it back.
	public static int GetInsuranceItemToNumber(string itemCode)
	{
		switch (itemCode)
		{
			case "GND30":	return 1;
			case "GND31":	return 2;
			default:		return 0;
		}
	}

	public static string GetLanguageServerToClient(string language)
	{
		return language == "th" ? "Thai" : "English";
	}

	public static string GetLimitString(string text, int limit)
	{
		if (text == null || text.Length <= limit)
			return text;
		return text.Substring(0, limit) + "...";
	}

	// "I_1000039" -> 1000039
	public static int GetPostFixOfNumberedString(string text)
	{
		return int.Parse(text.Substring(text.LastIndexOf('_') + 1));
	}

	// The MOL payment channel of the shop's pay type.
	public static string MolPayType(int payType)
	{
		switch (payType)
		{
			case 2:		return "12CALL";
			case 3:		return "TRUEMONEY";
			case 4:		return "DTAC";
			case 5:		return "MOLPOINTS";
			case 6:		return "ZEST";
			default:	return string.Empty;
		}
	}

	// 1 -> "1st", 2 -> "2nd", 11 -> "11th", 23 -> "23rd"
	public static string NumberToOrder(int number)
	{
		string suffix = "th";
		if (number % 100 < 11 || number % 100 > 13)
		{
			switch (number % 10)
			{
				case 1:	suffix = "st";	break;
				case 2:	suffix = "nd";	break;
				case 3:	suffix = "rd";	break;
			}
		}
		return number + suffix;
	}

	// Shows tabs[index] and hides the others.
	public static void TabSelect(GameObject[] tabs, int index)
	{
		for (int i = 0; i < tabs.Length; i++)
			tabs[i].SetActive(i == index);
	}

	public static string Base64Encoding(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}
}
