using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the game from Resources/localization: a row per key, a column per language.
/// </summary>
public class Localization {
	private static Localization _instance;
	public string language = "English";
	private List<string> languages = new List<string>();
	private Dictionary<string, string[]> texts = new Dictionary<string, string[]>();

	public static Localization instance {
		get {
			if (_instance == null) {
				_instance = new Localization();
			}
			return _instance;
		}
	}

	private Localization() {
		string[] rows = Resources.Load<TextAsset>("localization").text.Replace("\r", "").Split('\n');
		languages.AddRange(rows[0].Split(';'));
		for (int i = 1; i < rows.Length; i++) {
			string[] cells = rows[i].Split(';');
			if (cells.Length > 1) {
				texts[cells[0]] = cells;
			}
		}
	}

	/// <summary>
	/// The text of the key in the current language, or the key itself where there is none.
	/// </summary>
	public string Get(string key) {
		string[] cells;
		int column = languages.IndexOf(language);
		if (texts.TryGetValue(key, out cells) && column > 0 && column < cells.Length) {
			return cells[column];
		}
		return key;
	}
}
