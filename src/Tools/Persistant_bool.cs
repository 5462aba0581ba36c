/*
 * Stores a boolean in PlayerPrefs as 1 or 0. Get hands out one shared instance per name, and
 * OnChange is raised on every change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Persistant_bool : Persistant<bool> {
	public delegate void OnChangeDelegate(bool keyvalue);
	protected Persistant_bool(string n, bool t) : base(n, t) {}
	static Dictionary<string, Persistant_bool> cache = new Dictionary<string, Persistant_bool>();

	public event OnChangeDelegate OnChange = delegate {};
	
	public override void DoOnChange(bool t) {
		if (OnChange!=null) {
			OnChange(t);
		}
	}
	
	public override void Load() {
		// The current value, which is the default at construction, is the fallback when nothing is
		// stored.
		Value = PlayerPrefs.GetInt(name, Value ? 1 : 0) == 1;
	}
	
	public override void Save() {
		PlayerPrefs.SetInt(name, Value ? 1 : 0);
		Send();
	}
	
	public override void CloudSend() {
		PluginScript.Instance.saveBoolForCloud(name, Value);
	}
	
	/// <summary>
	/// Once a name is cached, a later default_value is ignored.
	/// </summary>
	public static Persistant_bool Get(string n, bool default_value) {
		Persistant_bool t;
		cache.TryGetValue(n, out t);
		
		if (t==null) {
			t = new Persistant_bool(n, default_value);
			cache.Add(n, t);
		}
		
		return t;
	}
	public override void Parse(string s) {
		// Any string other than "0" becomes true.
		Value = (s != "0");
	}
	public override string ToString() {
		// Formats as Persistant_bool(name, true) or Persistant_bool(name, false).
		var s = (Value ? "true" : "false");
		return "Persistant_bool(" + name + ", " + s + ")";
	}
	public override void Edit() {
		
	}
} 
