/*
 * Attaches fade-in animations chosen by which component the object carries: UIPanel, Word, Cell or
 * Line, checked in that order, and only the first match is used. Each Anim is hosted on another
 * object (the grandparent, Home or InGame), so an ActionDestroy handler added here destroys that
 * Anim when it runs. RunNow lets callers run the setup and fire the entry at once.
 */
using UnityEngine;

public class AlphaAppear : MonoBehaviour {

	public Anim anim;
	public float target_alpha = 0.9f;

	public void Start() {
		// Returns early once an Anim is assigned, so a second call does not stack another set of
		// animations.
		if (anim != null) return;
		{ // try UIPanel
			var panel = gameObject.GetComponent<UIPanel> ();
			if (panel) {
				anim = SuckLess.Add<Anim> (gameObject.GrandParent ());
				anim.Length = 0.6f;
				anim.Run += (dt) => {
					// The panel reaches target_alpha when dt is 0.3 and holds it after that; for
					// example, dt 0.15 gives alpha 0.9 * 0.5 = 0.45.
					var x = dt / 0.3f;
					x = Mathf.Clamp(x, 0f, 1f);
					panel.alpha = target_alpha * x;
				};

				SuckLess.Add<ActionDestroy> (gameObject).Run += () => {
					Destroy(anim);
				};

				return;
			}
		}
		{ // try word
			var word = gameObject.GetComponent<Word> ();
			if (word) {
				var label = SuckLess.Get<UILabel> (gameObject, "Label");
				// r, between 0.2 and 0.5, staggers words: the label stays hidden until dt passes
				// r, then fades linearly to 1 at dt 1. For example, r 0.4 at dt 0.7 gives alpha
				// 0.5.
				var r = 0.2f + Random.Range (0f, 0.3f);

				anim = SuckLess.Add<Anim> (gameObject.GrandParent ());
				anim.Length = 1f;
				anim.Run += (dt) => {
					dt = (dt - r) / (1f - r);
					var x = Mathf.Clamp(dt, 0f, 1f);
					label.alpha = x;
				};

				SuckLess.Add<ActionDestroy> (gameObject).Run += () => {
					Destroy(anim);
				};

				return;
			}
		}
		{ // try cell 
			var cell = gameObject.GetComponent<Cell> ();
			if (cell) {
                        var label = SuckLess.Get<UILabel>(gameObject, "Letter");
                        var r = 0.2f + Random.Range(0f, 0.3f);

                        // Two Anims are made here: one on Home with enter disabled and one on
                        // InGame with leave disabled. The locals keep each one for its destroy
                        // handler because the anim field is reassigned. After this branch, anim
                        // refers to the InGame one.
                        var enter_anim = anim = SuckLess.Add<Anim>(Home.I.gameObject);
                        anim.Length = 1f;
                        anim.Run += dt =>
                        {
                            // Guards against the label having been destroyed while the Anim, which
                            // lives on another object, keeps running.
                            if (!label) return;
                            dt = (dt - r) / (1f - r);
                            var x = Mathf.Clamp(dt, 0f, 1f);
                            label.alpha = x;
                        };
                        anim.enter = false;

                        SuckLess.Add<ActionDestroy>(gameObject).Run += () =>
                        {
                            Destroy(enter_anim);
                        };

                        var nearZero = new Vector3(0.01f, 0.01f, 1f);
                        // The scale at setup time is the value the label grows back to from
                        // nearZero.
                        var target = label.transform.localScale;
                        var leave_anim = anim = SuckLess.Add<Anim>(InGame.I.gameObject);
                        anim.Length = 1f;
                        anim.Run += dt =>
                        {
                            if (!label) return;
                            dt = (dt - r) / (1f - r);
                            var x = Mathf.Clamp(dt, 0f, 1f);
                            label.alpha = x;
                            label.transform.localScale = nearZero.Lerp(x, target);
                        };
                        anim.leave = false;

                        SuckLess.Add<ActionDestroy>(gameObject).Run += () =>
                        {
                            Destroy(leave_anim);
                        };
                        return;
			}
		}
		{ // try line
			var line = gameObject.GetComponent<Line> ();
			if (line) {
                        var sprite = SuckLess.Get<UISprite>(gameObject);
                        var r = 0.2f + Random.Range(0f, 0.3f);

                        // Mirrors the Cell branch for a line's sprite: a fade Anim on Home, and a
                        // fade plus scale Anim on InGame.
                        var enter_anim = anim = SuckLess.Add<Anim>(Home.I.gameObject);
                        anim.Length = 1f;
                        anim.Run += dt =>
                        {
                            if (!sprite) return;
                            dt = (dt - r) / (1f - r);
                            var x = Mathf.Clamp(dt, 0f, 1f);
                            sprite.alpha = x;
                        };
                        anim.enter = false;

                        SuckLess.Add<ActionDestroy>(gameObject).Run += () =>
                        {
                            Destroy(enter_anim);
                        };

                        var nearZero = new Vector3(0.01f, 0.01f, 1f);
                        var target = sprite.transform.localScale;
                        var leave_anim = anim = SuckLess.Add<Anim>(InGame.I.gameObject);
                        anim.Length = 1f;
                        anim.Run += dt =>
                        {
                            if (!sprite) return;
                            dt = (dt - r) / (1f - r);
                            var x = Mathf.Clamp(dt, 0f, 1f);
                            sprite.alpha = x;
                            sprite.transform.localScale = nearZero.Lerp(x, target);
                        };
                        anim.leave = false;

                        SuckLess.Add<ActionDestroy>(gameObject).Run += () =>
                        {
                            Destroy(leave_anim);
                        };
                        return;
			}
		}
	}

	/// <summary>
	/// Runs Start and then OnEnter on the last Anim it assigned. Start has to run first so that
	/// anim is set.
	/// </summary>
	public void RunNow() {
		Start ();
		anim.OnEnter ();
	}

}
