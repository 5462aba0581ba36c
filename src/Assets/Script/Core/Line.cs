/*
 * Draws the selection stroke in grid space. SetStart and SetEnd snap touch points to cell centres
 * through Grid.CellAt, and Update stretches and rotates the sprite between them with AlignWith.
 * TheEnd plays a blink that confirms a found word and darkens its letters. ErrorDisapear plays a
 * red fade that destroys the stroke. The static helpers project a touch onto one of eight
 * directions from a start point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line : MonoBehaviour {
	public InGame ingame;
	public Vector3 start;
	public Vector3 end;
	public float hue;

	public UISprite uisprite {
		get {
			return gameObject.Get<UISprite>();
		}
	}

	void Start() {
	}

	public void Update() {
		AlignWith(gameObject, start, end);
	}

	/// <summary>
	/// The sprite is hidden when the ends are under 1 unit apart. Otherwise it is dist+80 long and
	/// 80 high, rotated so its x axis follows the segment, and placed 40 units past end, away from
	/// start. Example: dist 200 gives width 280.
	/// </summary>
	public static void AlignWith(GameObject g, Vector2 start, Vector2 end) {
		Vector2 touch = start, b = end;
		Vector2 diff = touch - b;
		float MINDIST = 1;
		float dist = diff.magnitude;
		UISprite sprite = g.Get<UISprite>();
		// Alpha is switched only from exactly 0 or exactly 1, so other alpha values set by tweens
		// are left alone.
		if (sprite.alpha == 0 && dist >= MINDIST) {
			sprite.alpha = 1;
		} else if (sprite.alpha == 1 && dist < MINDIST) {
			sprite.alpha = 0;
		}
		if (dist < MINDIST)
			return;
		float cw = 40, w = dist + 2 * cw, h = 2 * 40;
		g.transform.localScale = new Vector3(w, h, 1);
		Quaternion q = Quaternion.LookRotation(Vector3.forward, diff);
		Vector3 euler = q.eulerAngles;
		q = Quaternion.Euler(0, 0, euler.z + 90);
		g.transform.localRotation = q;
		Vector2 off2 = cw / dist * diff;
		g.transform.localPosition = b - off2;
	}

	public void SetStart(Vector3 s) {
		Grid g = SuckLess.FindParent<Grid>(gameObject);
		int a = -1, b = -1;
		start = end = s;
		Cell c = g.CellAt(s, ref a, ref b);
		Vector3 pos = c.transform.localPosition;
		start = pos;
	}

	public void SetEnd(Vector3 e) {
		if (!gameObject)
			return;
		Grid g = SuckLess.FindParent<Grid>(gameObject);
		int a = -1, b = -1;
		Cell c = g.CellAt(e, ref a, ref b);
		Vector3 pos = c.transform.localPosition;
		end = pos;
		Update();
	}

	public void SetColor() {
		gameObject.Get<UISprite>().color = Chroma.HLS(hue, 0.8f, 0.9f);
	}

	public void TheEnd(List<Cell> cells) {
		GameObject g = gameObject;
		UISprite s = gameObject.Get<UISprite>();
		Tween anim = gameObject.Add<Tween>();
		anim.Length = 0.7f;
		anim.Run += dt => {
			// cos(4πdt) completes two cycles over the tween, and atan(10a) squares it off into a
			// blink in [0,1]. Letters turn black when blink is 1 and white when it is 0.
			float a = Mathf.Cos(Mathf.PI * dt * 4);
			float blink = Mathf.Atan(a * 10) * 2 / Mathf.PI;
			blink = (1 + blink) / 2;
			float lightness = 0.5f + blink * 0.3f;
			s.color = Chroma.HLS(hue, lightness, 0.8f);
			s.alpha = 0.9f + 0.1f * blink;
			foreach(Cell c in cells) {
				float t = 1 - blink;
				c.gameObject.Get<UILabel>("Letter").color = new Color(t, t, t);
			}
		};
		// Once the blink ends, the stroke settles to a lighter colour, its alpha eases from 0.9 to
		// 0.6 over 0.1 s, and the letters turn dark grey.
		anim.OnFinish += () => {
			s.color = Chroma.HLS(hue, 0.8f, 0.6f);
			Tween an = g.Add<Tween>();
			an.Length = 0.1f;
			an.Run += dt => {
				s.alpha = 0.6f * dt + 0.9f * (1 - dt);
			};
			float grey = 30 / 255f;
			foreach(Cell c in cells) {
				c.gameObject.Get<UILabel>("Letter").color = new Color(grey, grey, grey);
			}
		};
		if(Automata.I.current == InGame.I.gameObject)
			Extend_AudioSource.P(Sounds.I.slide);
	}

	public void ErrorDisapear() {
		GameObject g = gameObject;
		UISprite s = gameObject.Get<UISprite>();
		Tween anim = gameObject.Add<Tween>();
		anim.OnFinish += () => Destroy(g);
		anim.Run += dt => s.color = new Color(1, 0, 0, Mathf.Sin(dt * Mathf.PI));
		// Removing this component stops Update from realigning the stroke. The object itself is
		// destroyed when the red fade, sin(π·dt), finishes.
		Destroy(this);
		WordList.I.BlinkError();
		if(Automata.I.current == InGame.I.gameObject)
			Extend_AudioSource.P(Sounds.I.hiss);
	}

	public static float Clamp(float x, float min, float max) {
		if (x < min)
			return min;
		if (x > max)
			return max;
		return x;
	}

	public static Vector3 Projection(Vector3 touch, Vector3 start, Vector3 dir) {
		dir.Normalize();
		// The absolute value puts the result on the forward ray from start. Example: touch (-3,0)
		// with dir (1,0) returns start+(3,0).
		float dist = Vector3.Dot(touch - start, dir);
		dist = Mathf.Abs(dist);
		return start + dist * dir;
	}

	/// <summary>
	/// Keeps the projected point closest to touch among the eight directions, each normalised. If
	/// no projection lies within the 100000 sentinel, touch is returned.
	/// </summary>
	public static Vector3 BestProjection(Vector3 touch, Vector3 start) {
		float mini = 100000;
		Vector3 min_proj = touch;
		for (int y = -1; y <= 1; y++) {
			for (int x = -1; x <= 1; x++) {
				if (x == 0 && y == 0)
					continue;
				Vector3 dir = new Vector3(x, y, 0);
				Vector3 proj = Projection(touch, start, dir);
				float du = Vector3.Distance(proj, touch);
				if (du < mini) {
					mini = du;
					min_proj = proj;
				}
			}
		}
		return min_proj;
	}

}
