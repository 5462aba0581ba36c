/*
 * Swaps the UI between two themes. Update maps the fast_index toggle to index and calls Load. The
 * first time, Load applies the theme at once; after that it uses a Tween that fades the background
 * in, switches atlases and textures at the midpoint, then fades it out. LoadTheme reassigns every
 * UISprite's atlas and remaps every UITexture by its position in the parallel texture1/texture2
 * arrays.
 */
using UnityEngine;

public class Themes : MonoBehaviour
{
	public int loaded_index;
	public static Themes I;

	public int index = 0;
	public UIAtlas shared;

	public UIAtlas[] themes;
	public UIAtlas[] themes_hd;
	public Texture[] texture1;
	public Texture[] texture2;

	private Texture[][] textures;

	public Themes() {
		I = this;
	}

	public bool fast_index = false;

	public void Start()
	{
		fast_index = (index = Pref.I.Theme.Value) == 1;

		SuckLess.Find(this, "SwapTheme").OnClick().Run += () => I.fast_index = !I.fast_index;
		SuckLess.Find(this, "ForceWin").OnClick().Run += () => InGame.I.cheat_won = true;

		// -1 matches no theme, so the first Update always loads one.
		loaded_index = -1;
		textures = new [] { texture1, texture2 };
	}

	void Update() {
		index = fast_index ? 1 : 0;
		Pref.I.Theme.Value = loaded_index;
		Load(index);
	}

	bool init = false;

	public void Load(int i) {
		if (loaded_index == index)
			return;
		// While a Tween runs, new requests wait, so only one transition plays at a time.
		if (gameObject.GetComponent<Tween>() != null)
			return;

		UITexture bg = SuckLess.Get<UITexture>(SuckLess.Find(this, "Background"));

		if (!init) {
			init = true;

			LoadTheme(i);
			bg.alpha = 0;

		} else {
			Tween t = gameObject.Add<Tween>();

			t.Run += (dt) => {
				dt = Ease.QuadInOut(dt);
				// dt now runs from -1 to 1, so alpha = 1 - dt² goes from 0 up to 1 at the midpoint
				// and back to 0. The theme changes once dt passes 0.
				dt = 2.0f * dt - 1.0f;


				if (dt > 0)
					LoadTheme(i);

				bg.alpha = 1.0f - dt * dt;
			};
		}
	}

	public void LoadTheme(int i) {
		if (i < 0 || i >= themes.Length)
			return;
		LoadSprite(i);
		LoadTexture(i);
		loaded_index = i;
	}

	private void LoadSprite(int i) {
		UIAtlas atlas = themes[i];
		UIAtlas atlas_hd = themes_hd[i];

		foreach (UISprite sprite in All<UISprite>()) {
			string name = sprite.spriteName;
			if (sprite.gameObject.layer == 30)
				continue;
			sprite.atlas = atlas_hd.GetSprite(name) != null ? atlas_hd :
						   atlas.GetSprite(name) != null ? atlas : shared;
		}
	}

	private bool LoadTexture(int i) {
		bool all_found = true;

		foreach (UITexture sprite in All<UITexture>()) {
			var t = sprite.mainTexture;
			bool found = false;
			foreach (Texture[] others in textures) {
				for (int j = 0; j < others.Length && !found; ++j) {
					if (t != others[j])
						continue;
					sprite.mainTexture = textures[i][j];
					found = true;
				}
				if (found)
					break;
			}
			if (!found)
				all_found = false;
		}

		return all_found;
	}

	static public T[] All<T>() {
		return Resources.FindObjectsOfTypeAll(typeof(T)) as T[];
	}
}
