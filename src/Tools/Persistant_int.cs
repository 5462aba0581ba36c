/*
 * Stores an integer in PlayerPrefs. Get hands out one shared instance per name, and OnChange is
 * raised on every change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Persistant_int : Persistant<int> {
  public delegate void OnChangeDelegate(int keyvalue);
  protected Persistant_int(string n, int t) : base(n, t) {}
  static Dictionary<string, Persistant_int> cache = new Dictionary<string, Persistant_int>();

	public event OnChangeDelegate OnChange = delegate {};

  public override void DoOnChange(int t) {
    if (OnChange!=null) {
      OnChange(t);
    }
  }
  
  public override void Load() {
    // The current value, which is the default at construction, is the fallback when nothing is
    // stored.
    Value = PlayerPrefs.GetInt(name, Value);
  }
  
  public override void Save() {
    PlayerPrefs.SetInt(name, Value);
		Send();
  }
  
  public override void CloudSend() {
    PluginScript.Instance.saveIntForCloud(name, Value);
  }
  
  /// <summary>
  /// Once a name is cached, a later default_value is ignored.
  /// </summary>
  public static Persistant_int Get(string n, int default_value) {
    Persistant_int t;
    cache.TryGetValue(n, out t);
    
    if (t==null) {
			t = new Persistant_int(n, default_value);
      cache.Add(n, t);
    }
    
    return t;
  }
	
	public override void Parse(string s) {
		// int.Parse throws a FormatException on text that is not numeric.
		Value = int.Parse(s);
	}

	public override string ToString() {
		return "Persistant_int(" + name + ", " + Value + ")";
	}

	public override void Edit() {
		
	}
	
} 
