// Stand-in for the NGUI kit (widgets, atlas, font, UI camera): no drawing, only the state the game's scripts read and set.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
	public Color alt_color;
	public bool[] color_mask;
	public void MarkAsChanged() { }

	// The printed size in the label's own units: one unit a line, 0.6 a character.
	public Vector2 relativeSize {
		get {
			var lines = text.Split('\n');
			int longest = 0;
			foreach (var l in lines) longest = Mathf.Max(longest, l.Length);
			return new Vector2(0.6f * longest, lines.Length);
		}
	}
}

public class UISprite : UIWidget {
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1;
}

// An atlas knows the names of its sprites; it holds no image.
public class UIAtlas : MonoBehaviour {
	public List<string> spriteNames = new List<string>();

	public class Sprite {
		public string name;
	}

	public Sprite GetSprite(string name) {
		return spriteNames.Contains(name) ? new Sprite { name = name } : null;
	}
}

public class UIFont : MonoBehaviour {
	public UIFont replacement;
}

public class UICamera : MonoBehaviour {
	public LayerMask eventReceiverMask;
	public static Vector2 lastTouchPosition;
}

public static class NGUITools {
	public static void SetLayer(GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
	}
}
