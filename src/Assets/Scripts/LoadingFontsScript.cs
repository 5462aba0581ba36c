/*
 * When the current language differs from the last one applied, sets each reference font's
 * replacement from the matching entry, position by position. The last entry is the fallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingFontsScript : MonoBehaviour {
	public static LoadingFontsScript I;
	public List<UIFont> listFontRef;
	public List<FontReplace> listFontReplacement;
	string loaded_lang;

	public LoadingFontsScript () {
		// Exposes the most recently constructed instance through the static I.
		I = this;
	}

	void Start () {
		// Awake runs before Start, so clearing the language here makes the first Update apply the
		// fonts again.
		loaded_lang = null;
	}

	void Update () {
		Refresh();
	}

	void Awake() {
		Refresh();
	}

	public void Refresh() {
		var lang = TextManager.I.lang;
		if (lang == loaded_lang) {
			return;
		}

		loaded_lang = lang;

		for (int i = 0; i < listFontReplacement.Count; i++) {






			// The last entry is applied whatever its lng. It is reached only when no earlier entry
			// matched, because a match returns.
			if (i == listFontReplacement.Count-1) {
				//On applique defaut pour tout
				int i2_max = listFontRef.Count;
				// Copies only as many fonts as both lists hold. With 3 reference fonts and 2
				// replacements, the third keeps its old replacement.
				if (i2_max > listFontReplacement[i].listFont.Count) {
					i2_max = listFontReplacement[i].listFont.Count;
				}
				for (int i2 = 0; i2 < i2_max; i2++) {
					if (i2 < listFontReplacement[i].listFont.Count) {
						listFontRef[i2].replacement = listFontReplacement[i].listFont[i2];
					}
				}
			}else{
				if (listFontReplacement[i].lng == lang) {
					int i2_max = listFontRef.Count;
					if (i2_max > listFontReplacement[i].listFont.Count) {
						i2_max = listFontReplacement[i].listFont.Count;
					}
					for (int i2 = 0; i2 < i2_max; i2++) {
						if (i2 < listFontReplacement[i].listFont.Count) {
							listFontRef[i2].replacement = listFontReplacement[i].listFont[i2];
						}
					}
					return;
				}
			}



		}


	}
}
