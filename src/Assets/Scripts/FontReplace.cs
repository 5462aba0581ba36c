/*
 * Serializable pairing of a language code with its substitute fonts.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FontReplace {
	public string lng;
	public List<UIFont>  listFont;
}
