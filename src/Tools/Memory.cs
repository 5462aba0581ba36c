/*
 * Records the kind each name was first requested as, and returns the shared stored value. KindOf
 * can then tell how incoming data for a name should be read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public static class Memory {
	public enum Kind { BOOL, INT, STRING };
	static Dictionary<string, Kind> cache = new Dictionary<string, Kind>();

	public static Kind KindOf(string name) {
		Kind k;
		// Unrecorded names give the enum default, which is BOOL.
		cache.TryGetValue(name, out k);
		return k;
	}

	public static Persistant_bool Get(string name, bool default_value) {
		// The first kind recorded wins. A later request with another type does not change it.
		if (!cache.ContainsKey(name)) {
			cache.Add(name, Kind.BOOL);
		}
		return Persistant_bool.Get(name, default_value);
	}

	public static Persistant_int Get(string name, int default_value) {
		if (!cache.ContainsKey(name)) {
			cache.Add(name, Kind.INT);
		}
		return Persistant_int.Get(name, default_value);
	}

	public static Persistant_string Get(string name, string default_value) {
		if (!cache.ContainsKey(name)) {
			cache.Add(name, Kind.STRING);
		}
		return Persistant_string.Get(name, default_value);
	}
}
