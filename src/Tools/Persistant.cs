/*
 * Defines a named value mirrored to PlayerPrefs. Setting a different Value saves it, sends it to
 * the cloud when enabled, and then notifies listeners.
 */
using System;
using UnityEngine;


public abstract class Persistant<T> {
  public string name;
  private T t;
	public bool cloud_sync = true;


	public abstract void DoOnChange(T t);

	public abstract void Load();
	public abstract void Save();
	public abstract void CloudSend();
	public abstract void Parse(string s);

	
	protected Persistant(string name, T default_value) {
		this.name = name;
		this.t = default_value;
		// Load runs inside this constructor. A stored value that differs from the default
		// therefore goes through the setter, and is saved and sent again.
		Load();
	}
	
	public T Value {
    get {
      return t;
    }
    
    set {
			// An equal assignment returns at once, so nothing is saved or raised.
			if (t.Equals(value)) {
				return;
			}
      t = value;
      Save();
      Refresh();
    }
  }
	
  public void Refresh() {
    DoOnChange(t);
  }

	public void Send() {
		if (cloud_sync && PluginScript.Instance != null) {
			CloudSend();
		}
	}

	public abstract void Edit();
}
