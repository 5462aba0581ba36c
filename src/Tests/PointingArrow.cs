/*
 * Shows a pulsing arrow over a HUD target once a tutorial condition is met. Target loads the saved
 * seen flag and starts DoTarget. DoTarget waits on WaitForIt, activates the target, and ends the
 * hint when the target is clicked. WaitForIt runs again every frame, so the arrow only animates
 * while its conditions hold, and the hint closes itself once the player has passed the level.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PointingArrow : MonoBehaviour
{
	UISprite arrow;

	public GameObject target;

	private Vector3 size = Vector3.zero;

	public PointingArrow() {}

	void Start() {
		arrow  = SuckLess.Get<UISprite>(gameObject, "Arrow");
		// The scale is captured only once, so later Start calls from Target don't record a
		// shrunken scale.
		if (size.x == 0)
			size = arrow.transform.localScale;
	}

	public void Target(int lvl, GameObject p) {
		tuto_status = Memory.Get("tuto_" + lvl, false);

		target = p;

		Start();

		StopCoroutine("DoTarget");
		StartCoroutine(DoTarget(lvl, p));
	}

	private Persistant<bool> tuto_status;

	private void OnExit() {
		tuto_status.Value = true;
		MakeActive(target);
		Destroy(this);
	}

	IEnumerator WaitForIt(int lvl, GameObject g) {
		if (tuto_status.Value) {
			OnExit();
			yield break;
		}

		// A negative lvl means wait for the hard difficulty instead of a level.
		if (lvl >= 0) {
			yield return Tutorial.I.WaitForLevel(lvl);

			int current = Pref.I.Level.Value;

			if (current > lvl) {
				OnExit();
				yield break;
			}
		} else {
			while (Loader.difficulty != Diff.HARD) yield return 0;
		}

		yield return Tutorial.I.WaitForInGame();

		if (lvl == 3)
			while (InGame.I.words_found == null || InGame.I.words_found.Count < 5)
				yield return 0;
	}

	IEnumerator DoTarget(int lvl, GameObject g) {
		yield return StartCoroutine(WaitForIt(lvl, g));

		yield return new WaitForSeconds(2);

		MakeActive(g);

		var stop = g.Add<RunClick>();
		stop.Run += () => {
			StopCoroutine("DoTarget");
			OnExit();

			Destroy(stop);
			Destroy(this);
		};

		float init = Time.time;
		float LEN = 1.5f;
		float delta = -50;

		while (true) {
			yield return StartCoroutine(WaitForIt(lvl, g));
			float dt = (Time.time - init) / LEN;

			// dt is in [0, 1]
			// So is k, which is also smoothed
			float k = dt % 1;
			// k = (1 - fraction)². Halfway through a 1.5 s cycle, k = 0.25, which gives an offset
			// of 12.5 below, alpha 0.75 and 87.5% scale.
			k = 1 - k;
			k *= k;

			// The arrow goes down depending on k
			Vector3 p = g.transform.position;

			arrow.transform.position = p;

			var a = arrow.transform.localPosition;
			a = new Vector3(a.x, a.y, 0);
			arrow.transform.localPosition = a + new Vector3(0, delta * k, 0);

			// It also fades to invisibility
			arrow.alpha = 1 - k;
			arrow.transform.localScale = (0.5f + 0.5f * (1 - k)) * size;
		}
	}

	private void OnDestroy() {
		arrow.alpha = 0;
		arrow.transform.localScale = size;
	}

	public void MakeActive(GameObject g)
	{
		var inactive = g.GetComponent<Inactive>();

		if (inactive == null || inactive.state)
			return;

		inactive.WithState(true);
		Destroy(inactive);
	}
}
