/*
 * Holds one grid letter: its coordinates, text, BG sprite and Letter label, plus the used, good
 * and hover flags that Grid sets while a line is dragged. Init must run before anything that uses
 * lbl. Highlight adds a scaled highlight child. ShowDensity attaches a per-frame callback that
 * adds a density marker, dims and shrinks the label, and plays a sound once no line is being
 * drawn, max density is nonzero and this cell's density is zero.
 */
using UnityEngine;

public class Cell : MonoBehaviour {
    public GameObject density_prefab;

  public InGame ingame;
  public int x, y;
  public string txt;
  public UISprite bg;
  public UILabel lbl;
  public bool used;
  public bool good;
  public bool highlighted;
  bool _hover;

  public void Highlight(GameObject prefab) {
      // The highlighted flag makes repeated calls do nothing.
      if (highlighted)
          return;

      highlighted = true;
      var obj = Instantiate(prefab);
      obj.name = "Highlight";
      SuckLess.WithParent(obj, gameObject);
      obj.transform.localScale = new Vector3(2.8f, 2.8f, 1);
  }

  public void ShowDensity() {
      var anim = SuckLess.Add<OnUpdate>(gameObject);

      GameObject density = null;
      anim.Run += delegate(GameObject g) {
          var half = .9f;
          var color = new Color(half, half, half, 0.5f);
          // Once the marker exists, each frame only reapplies the grey half-transparent color, so
          // the marker and sound happen once per callback.
          if (density != null) {
              lbl.color = color;
              return;
          }

          // The callback waits while the player is drawing a line.
          if (InGame.I.line != null)
              return;

          var max = InGame.I.max_density;
          if (max == 0)
              return;

          // density is indexed [y, x], row first, like cells.
          var v = InGame.I.density[y, x];
          if (v != 0)
              return;

          var obj = Instantiate(density_prefab);
          obj.name = "Density";
          SuckLess.WithParent(obj, g);

          var half_size = 2;
          obj.transform.localScale = new Vector3(half_size, half_size, 1);
          density = obj;

          lbl.color = color;
          lbl.transform.localScale = .7f * lbl.transform.localScale;

          Sounds.I.boom.P();
      };
  }

  public bool hover {
    get { return _hover; }
    set { _hover = value; }
  }

  public void Init(InGame ingame, int x, int y, string c) {
    this.ingame = ingame;
    this.x = x; this.y = y;
    this.txt = c;
    bg = SuckLess.Get<UISprite>(gameObject, "BG");
    bg.enabled = false;
    lbl = SuckLess.Get<UILabel>(gameObject, "Letter");
  }

  public Vector2 coord {
    get {
      return new Vector2(x, y);
    }
  }
}
