/*
 * Loads gettext-style tables from Resources/Languages and returns strings by id, falling back to
 * English and then to the id itself. Awake keeps English as the fallback table, builds a reverse
 * English-text-to-id table for FindId, then loads the system language as the current table.
 * SetLanguage swaps that table, and Description reads a separate per-language text asset.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TextManager: MonoBehaviour {
	public static TextManager I;
	public string lang = "en";
	
	TextManager() {
		I = this;
	}
	
	static Hashtable textTable;
	static string _filename = string.Empty;
	
	static Hashtable en_textTable;
	
	/// <summary>
	/// Maps the system language to the code used in file names; any language not listed falls back
	/// to "en".
	/// </summary>
	public static string FindLanguage() {
		switch(Application.systemLanguage) {
		case SystemLanguage.Czech: return "cz";
		case SystemLanguage.Danish: return "da";
		case SystemLanguage.German: return "de";
		case SystemLanguage.Spanish: return "es";
		case SystemLanguage.Finnish: return "fi";
		case SystemLanguage.Hungarian: return "hu";
		case SystemLanguage.SerboCroatian: return "hr";
		case SystemLanguage.Indonesian: return "id";
		case SystemLanguage.Italian: return "it";
		case SystemLanguage.Japanese: return "ja";
		case SystemLanguage.Korean: return "ko";
		case SystemLanguage.Lithuanian: return "lt";
		case SystemLanguage.Dutch: return "nl";
		case SystemLanguage.Greek: return "el";
		case SystemLanguage.Polish: return "pl";
		case SystemLanguage.Portuguese: return "pt";
		case SystemLanguage.Romanian: return "ro";
		case SystemLanguage.Russian: return "ru";
		case SystemLanguage.Swedish: return "sv";
		case SystemLanguage.Turkish: return "tr";
		case SystemLanguage.ChineseSimplified: return "zh";
		case SystemLanguage.English: return "en";
		case SystemLanguage.French: return "fr";
		case SystemLanguage.ChineseTraditional: return "zh";
		case SystemLanguage.Chinese: return "zh";
		case SystemLanguage.Vietnamese: return "vi";
		case SystemLanguage.Ukrainian: return "uk";
		case SystemLanguage.Afrikaans: return "af";
		case SystemLanguage.Arabic: return "ar";
		case SystemLanguage.Basque: return "eu";
		case SystemLanguage.Belarusian: return "by";
		case SystemLanguage.Bulgarian: return "bg";
		case SystemLanguage.Catalan: return "ca";
		case SystemLanguage.Estonian: return "et";
		case SystemLanguage.Faroese: return "fo";
		case SystemLanguage.Hebrew: return "iw";
		case SystemLanguage.Icelandic: return "is";
		case SystemLanguage.Latvian: return "lv";
		case SystemLanguage.Norwegian: return "no";
		case SystemLanguage.Slovak: return "sk";
		case SystemLanguage.Slovenian: return "sl";
		case SystemLanguage.Thai: return "th";
		case SystemLanguage.Unknown: return "en";
		default: return "en";
		}
	}
	

	
	void Awake() {
		LoadLanguage(Filename("en"));
		// textTable is nulled so the next LoadLanguage allocates a new Hashtable rather than
		// clearing the one now kept as the English fallback.
		en_textTable = textTable;
		textTable = null;
		LoadRef();
		var lg = FindLanguage();
		SetLanguage(lg);
	}
	
	/// <summary>
	/// lang changes even when no file exists for lg; textTable is then null and GetText serves
	/// English.
	/// </summary>
	public void SetLanguage(string lg) {
		lang = lg;
		_filename = Filename(lg);
		LoadLanguage(_filename);
	}
	
	public static string Filename(string lg) {
		return "string-"+lg;
	}
	

	public static string FullPath(string lg) {
		return "Languages/"+Filename(lg);
	}
	
	/// <summary>
	/// True only when a Languages/string-&lt;lg&gt; text asset can be loaded.
	/// </summary>
	public static bool SupportedLanguage(string lg) {
		string realname = FullPath(lg);
		Object textFile = Resources.Load(realname, typeof(TextAsset));
		if (textFile == null) return false;
		return true;
	}
	
	public static bool LoadLanguage(string filename) {
		_filename = filename;
		// A null name or a missing asset leaves textTable null and returns false.
		if (filename == null) {
			textTable = null;
			return false;
		}
		
		string realname = "Languages/"+filename;
		TextAsset textFile = (TextAsset) Resources.Load(realname, typeof(TextAsset));
		if (textFile == null) {
			textTable = null;
			return false;
		}
		
		if (textTable == null) {
			textTable = new Hashtable();
		}
		
		textTable.Clear();
		
		StringReader str = new StringReader(textFile.text);
		
		string id = null, text = null;
		string line;
		bool readingString = false;
		
		while((line = str.ReadLine()) != null) {
			// Continuation lines of a multi-line msgstr stay untrimmed so their spacing is kept.
			if (!readingString) {
				line = line.Trim();
			}
			if (line.StartsWith("msgid \"")) {
				// Drops the 7-character msgid " prefix and the closing quote: msgid "play" gives
				// play.
				id = line.Substring(7, line.Length-8);
			} else if (line.StartsWith("msgstr \"")) {
				// A closing quote without a backslash before it ends the string on this line;
				// otherwise following lines are appended until one ends that way.
				if (line.EndsWith("\"") && !line.EndsWith("\\\"" )) {
					text = line.Substring(8, line.Length-9);
					readingString = false;
				} else {
					text = line.Substring(8, line.Length-8);
					readingString = true;
				}
			} else if (readingString) {
				if (line.EndsWith("\"") && !line.EndsWith("\\\"")) {
					text += line.Substring(0, line.Length-1);
					readingString = false;
				} else {
					text += line.Substring(0, line.Length);
					readingString = true;
				}
			} else {
				// An entry is stored only when a following line is neither msgid, msgstr nor a
				// continuation, such as a blank line; a repeated id makes Hashtable.Add throw.
				if (id != null && text != null) {
					readingString = false;
					textTable.Add(id, text);
					text = null;
					id = null;
				}
			}
		}
		
		str.Close();
		return true;
	}
	
	/// <summary>
	/// Tries the current language, then English; an id found in neither is returned unchanged, so a
	/// missing string shows its id.
	/// </summary>
	public static string GetText(string id) {
		string text = GetExactText(textTable, id);
		if (text != null) return text;
		text = GetExactText(en_textTable, id);
		if (text != null) return text;
		return id;
	}

	public static string GetExactText(string id) {
		return GetExactText(textTable, id);
	}

	static string GetExactText(Hashtable table, string id) {
		// Ids are matched with real newlines written as the two characters \n, as the file stores
		// them, and found text gets real newlines back.
		string text=null, newId = id.Replace("\n", "\\n");
		if (newId != null && table != null) {
			if (table.ContainsKey(newId)) {
				text = (string) table[newId];
				// An empty translation counts as missing, so GetText falls through to English.
				if (text.Length > 0) {
					text = text.Replace("\\n", "\n");
				} else {
					return null;
				}
			} else {
				return null;
			}
		} else return null;
		return text;
	}
	
	
	

	public string Description() {
		return Description(lang);
	}
	
	/// <summary>
	/// A missing description falls back to English, and a missing English one gives "...".
	/// </summary>
	public static string Description(string lang) {
		string path = "Descriptions/"+lang;
		var r = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		bool has_descr = r != null;
		if (!has_descr) {
			if(lang=="en") {
				return "...";
			} else {
				return Description("en");
			}
		}
		string para = "¤¤¤";
		// Guarding double CRLF with a placeholder lets single line breaks become spaces while
		// blank-line paragraph breaks survive as "\n\n".
		string q = r.text.Replace("\r\n\r\n", para).Replace("\r\n", " ").Replace(para,"\n\n");
		return q;
	}
	
	static Hashtable reftable;
	
	/// <summary>
	/// Needs LoadRef to have run; returns the id whose English text equals val, or null.
	/// </summary>
	public static string FindId(string val) {
		if (val == null) {
			return null;
		} else {
			if (!reftable.ContainsKey(val)) {
				return null;
			} else {
				return (string)reftable[val];
			}
		}
	}
	
	/// <summary>
	/// Parses the English file as LoadLanguage does but stores text to id; when several ids share a
	/// text, the first is kept.
	/// </summary>
	public static bool LoadRef() {
		string filename = "string-en";
		string realname = "Languages/"+filename;
		TextAsset textFile = (TextAsset) Resources.Load(realname, typeof(TextAsset));
		if (textFile == null) {
			return false;
		}
		if (reftable == null) {
			reftable = new Hashtable();
		}

		reftable.Clear();

		StringReader str = new StringReader(textFile.text);
		
		string id = null, text = null;
		string line;
		bool readingString = false;
		
		while((line = str.ReadLine()) != null) {
			if (!readingString) {
				line = line.Trim();
			}
			if (line.StartsWith("msgid \"")) {
				id = line.Substring(7, line.Length-8);
			} else if (line.StartsWith("msgstr \"")) {
				if (line.EndsWith("\"") && !line.EndsWith("\\\"" )) {
					text = line.Substring(8, line.Length-9);
					readingString = false;
				} else {
					text = line.Substring(8, line.Length-8);
					readingString = true;
				}
			} else if (readingString) {
				if (line.EndsWith("\"") && !line.EndsWith("\\\"")) {
					text += line.Substring(0, line.Length-1);
					readingString = false;
				} else {
					text += line.Substring(0, line.Length);
					readingString = true;
				}
			} else {
				if (id != null && text != null) {
					readingString = false;
					if (!reftable.Contains(text)) {
						reftable.Add(text, id);
					}
					text = null;
					id = null;
				}
			}
		}
		
		str.Close();
		return true;
	}
	
}
