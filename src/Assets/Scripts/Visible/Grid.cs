/*
 * Turns presses and drags on the grid into lines between cells. SetTarget converts a touch into
 * grid coordinates by moving the Target child, snaps it with Line.BestProjection once a line
 * exists, and records the cell under it. Finger down creates a Line from the start cell. Move
 * updates the end cell and the cells' good and hover flags. Up either validates the word, or
 * cancels or fades the line as an error, then clears ingame's line, start, end and over. Disapear
 * fades every child except Target over 0.3 s, while Clean destroys them at once.
 */
using System.Collections;
using UnityEngine;

public class Grid : MonoBehaviour {
  public bool in_place;

    public static Grid I;
    public InGame ingame;
    public Grid() { I = this; }

  void Start() {
    target = SuckLess.Get(gameObject, "Target");
      ingame = SuckLess.FindParent<InGame>(gameObject);
  }

  public void Disapear() {
    foreach (Transform t in transform) {
      // Target is kept because SetTarget needs it for touch conversion.
      if (t.name == "Target") continue;
      StartCoroutine(RemoveThis(t.gameObject));
    }
  }

  public void Clean() {
    in_place = false;
    foreach (Transform t in transform) {
      if (t.name == "Target") continue;
      Destroy(t.gameObject);
    }
  }

  IEnumerator RemoveThis(GameObject g) {
    var start_t = Time.time;
    float perc;
    // Alpha falls linearly, so 0.15 s in it is 0.5.
    while ((perc = (Time.time - start_t) / 0.3f) < 1) {
      var p = 1 - perc;
      g.SetAlpha(p);
      yield return 0;
    }

    Destroy(g);
  }

  /// <summary>
  /// Input events are ignored while this component is disabled.
  /// </summary>
  void OnPress(bool press) {
    if (this.enabled == false)
      return;
    var pos = UICamera.lastTouchPosition;
    if (press == false)
      FG_OnFingerUp(pos);
    else
      FG_OnFingerDown(pos);
  }

  void OnDrag(Vector2 delta) {
    if (this.enabled == false)
      return;
    var pos = UICamera.lastTouchPosition;
    FG_OnFingerMove(pos);
  }

  public Line CreateLine() {
    var g_line = Instantiate(prefab_line);
    var line = SuckLess.Get<Line>(g_line);
    line.hue = Chroma.RandomHue();
    line.SetColor();
    SuckLess.WithParent(g_line, gameObject);
    SuckLess.WithScale(g_line.transform, 100, 100);
    return line;
  }

  public Ninja CreateNinja() {
    var g_ninja = Instantiate(prefab_ninja);
    SuckLess.WithParent(g_ninja, gameObject);
    return SuckLess.Get<Ninja>(g_ninja);
  }

  GameObject target;
  Vector2 touch;

  public Line line;
  public Vector2 start, end;

  public GameObject prefab_line, prefab_ninja;

  void FG_OnFingerDown(Vector2 position) {
    SetTarget(position);
    start = touch;
    end = start;
    int x = 0, y = 0;
    // A press that maps to no cell goes through the finger-up path, which returns at once unless a
    // line is already active.
    if (ValidTouch(start, ref x, ref y) == false) {
      FG_OnFingerUp(position);
      return;
    }

    ingame.start = ingame.cells[y, x];
    line = CreateLine();
    // The line starts at the cell SetTarget just recorded as ingame.over.
    line.transform.localPosition = ingame.over.transform.localPosition;

    ingame.line = line;
    line.ingame = ingame;
    line.SetStart(start);
  }

  int Sign(int x) { return x == 0 ? 0 : x > 0 ? 1 : -1; }
  int Abs(int x) { return x > 0 ? x : -x; }

  void FG_OnFingerUp(Vector2 position) {
    if (ingame == null) return;
    if (ingame.line == null) return;
    SetTarget(position);
    end = touch;

    int x = 0, y = 0;
    // Releasing on no cell cancels: the line is destroyed and all selection state cleared.
    if (ValidTouch(touch, ref x, ref y) == false) {
      Destroy(ingame.line.gameObject);
      line = null;
      ingame.line = null;
      ingame.start = ingame.end = ingame.over = null;
      return;
    }

    ingame.end = ingame.cells[y, x];
    ingame.ShowHover();

    var valid = ingame.IsValid();
    if (valid == false) {
      ingame.line.ErrorDisapear();
    } else {
      Validate();
    }

    // State is cleared in both branches so that the next press starts fresh.
    ingame.line = null;
    ingame.start = ingame.end = ingame.over = null;
    line = null;
  }

  /// <summary>
  /// Runs while ingame's start and end are still set, before FG_OnFingerUp clears them, then marks
  /// the covered cells as used.
  /// </summary>
  void Validate() {
    line.SetEnd(end);
    line.TheEnd(ingame.ActiveCells());
    Destroy(ingame.line);
    ingame.Found(ingame.CurrentWord());
    foreach (var cell in ingame.ActiveCells()) {
      cell.good = false;
      cell.used = true;
      cell.hover = false;
    }
  }

  void FG_OnFingerMove(Vector2 position) {
    if (!ingame || !line)
      return;

    SetTarget(position);
    end = touch;

    int x = 0, y = 0;
    if (ValidTouch(touch, ref x, ref y) == false)
      return;

    ingame.end = ingame.cells[y, x];
    // The drawn end is snapped to the best projection from the line's start.
    line.end = Line.BestProjection(end, line.start);
    ingame.ShowHover();

    int x0 = 0, y0 = 0;
    ValidTouch(start, ref x0, ref y0);
    var valid = ingame.IsValid();
    foreach (var cell in ingame.ActiveCells()) {
        cell.good = valid; cell.hover = true;
    }
  }

  void SetTarget(Vector2 input_touch) {
    var local_t = (Vector3) input_touch;

    float r = UI.ratio;
    // Screen x is shifted so that 0 is the horizontal center, then x and y are scaled by UI.ratio.
    // For example, x 500 on an 800-wide screen becomes 100 × ratio. y is not shifted.
    local_t.x -= Screen.width / 2f; local_t.x *= r;
    local_t.y *= r;

    // Target is briefly moved under the grid's parent so localPosition is set in that space.
    // Moving it back keeps its world position, so reading localPosition then gives the point in
    // its own parent's space.
    var parent = target.transform.parent;
    target.transform.parent = transform.parent;
    target.transform.localPosition = local_t;
    target.transform.parent = parent;

    var pos = target.transform.localPosition;

    if (line != null)
    {
        pos = target.transform.localPosition = Line.BestProjection(pos, start);
    }

    touch = new Vector2(pos.x, pos.y);

    int x = 0, y = 0;
    if (ValidTouch(touch, ref x, ref y) == false)
      return;

    ingame.over = ingame.cells[y, x];
  }

  public Cell CellAt(Vector2 t, ref int id_x, ref int id_y) {
    var s = InGame.size;

    // Indices are position divided by InGame.size, rounded and clamped to the grid. With size 60,
    // x 95 gives round(1.58), which is 2. Points outside the grid snap to an edge cell, so null
    // comes only from Inside.
    id_x = (int)Mathf.Round(t.x / s);
    id_y = (int)Mathf.Round(t.y / s);
    if (id_x < 0) id_x = 0;
    if (id_x >= ingame.w) id_x = ingame.w - 1;
    if (id_y < 0) id_y = 0;
    if (id_y >= ingame.h) id_y = ingame.h - 1;
    if (ingame.Inside(id_x, id_y))
        return ingame.cells[id_y, id_x];
    return null;
  }

  bool ValidTouch(Vector2 t, ref int id_x, ref int id_y) {
     return (CellAt(t, ref id_x, ref id_y) != null);
  }
}
