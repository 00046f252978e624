// Replacement for the localization plugin's Language class, reading the strings from Resources/Languages/<code>.txt (lines key=value); written from the game's calls, not the plugin's code.
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode { EN, DE, ES, FR, HU, PL, KO }

public static class Language
{
	public const LanguageCode DefaultLanguage = LanguageCode.EN;
	static LanguageCode current = DefaultLanguage;
	static Dictionary<string, string> strings, fallback;

	public static string Get(string key)
	{
		if (key == null) return "";
		if (strings == null) strings = Load(current);
		if (strings.TryGetValue(key, out var s)) return s;
		if (current != DefaultLanguage)
		{
			if (fallback == null) fallback = Load(DefaultLanguage);
			if (fallback.TryGetValue(key, out s)) return s;
		}
		return key;
	}

	public static void SwitchLanguage(string code)
	{
		if (Enum.TryParse(code, true, out LanguageCode c) && Enum.IsDefined(typeof(LanguageCode), c)) SwitchLanguage(c);
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		current = code;
		strings = null;
	}

	public static LanguageCode CurrentLanguage() { return current; }

	public static void Reset() { SwitchLanguage(DefaultLanguage); }

	static Dictionary<string, string> Load(LanguageCode code)
	{
		var d = new Dictionary<string, string>();
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", code + ".txt");
		if (!File.Exists(file)) return d;
		foreach (var line in File.ReadAllLines(file))
		{
			int eq = line.IndexOf('=');
			if (line.StartsWith("#") || eq <= 0) continue;
			d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return d;
	}
}
