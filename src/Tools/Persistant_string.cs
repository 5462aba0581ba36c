/*
 * Stores a string in PlayerPrefs. Get hands out one shared instance per name, and OnChange is
 * raised on every change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Persistant_string : Persistant<string> {
	public delegate void OnChangeDelegate(string keyvalue);
	protected Persistant_string(string n, string t) : base(n, t) {}
	static Dictionary<string, Persistant_string> cache = new Dictionary<string, Persistant_string>();

	public event OnChangeDelegate OnChange = delegate {};

	public override void DoOnChange(string t) {
		if (OnChange!=null) {
			OnChange(t);
		}
	}

	public override void Load() {
		// The current value, which is the default at construction, is the fallback when nothing is
		// stored.
		Value = PlayerPrefs.GetString(name, Value);
	}

	public override void Save() {
		PlayerPrefs.SetString(name, Value);
		Send();
	}
	public override void CloudSend() {
		PluginScript.Instance.saveStringForCloud(name, Value);
	}

	/// <summary>
	/// Once a name is cached, a later default_value is ignored.
	/// </summary>
	public static Persistant_string Get(string n, string default_value) {
		Persistant_string t;
		cache.TryGetValue(n, out t);
    
		if (t==null) {
			t = new Persistant_string(n, default_value);
			cache.Add(n, t);
		}
    
		return t;
	}

	public override void Parse(string s) {
		// Takes the text as is, with no conversion.
		Value = s;
	}

	public override string ToString() {
		return "Persistant_string(" + name + ", \"" + Value + "\")";
	}
	public override void Edit() {
		
	}
} 
