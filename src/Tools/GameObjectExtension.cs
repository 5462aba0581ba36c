/*
 * Adds a RunClick for chaining, optionally with a keyboard key that also fires it.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static RunClick OnClick(this GameObject g) {
      return g.Add<RunClick>();
    }

		public static RunClick OnClick(this GameObject g, string key) {
			var r = g.Add<RunClick>();
			r.default_key = key;
			return r;
		}
}
