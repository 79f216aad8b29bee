/*
 * A lazily created shared instance holds one language's table, parsed by
 * ByteReader.ReadDictionary. A language with no resource leaves an empty table rather than the
 * previous one, so every Get then falls back to its key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting currentLanguage loads Resources/LANGUAGE.txt; Get gives the key itself when it is missing.
/// </summary>
public class tk2dLocalization
{
	private static tk2dLocalization _instance;
	private string _currentLanguage;
	private Dictionary<string, string> _texts = new Dictionary<string, string>();

	public static tk2dLocalization instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new tk2dLocalization();
			}
			return _instance;
		}
	}

	public string currentLanguage
	{
		get { return _currentLanguage; }
		set
		{
			_currentLanguage = value;
			TextAsset asset = Resources.Load<TextAsset>(value);
			_texts = asset != null ? new ByteReader(asset).ReadDictionary() : new Dictionary<string, string>();
		}
	}

	public string Get(string key)
	{
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}
