/*
 * Runs the tutorials in order: the word tutorial, then arrows to the ninja, reveal-first, density
 * and show-all bonuses. Init adds the component for the current state and stores it in
 * active_tuto. Each of those components destroys itself when done; Update then sees active_tuto as
 * false, advances with Next and calls Init again. Done destroys the Tutorial. The WaitFor methods
 * start the static waits on this instance so tutorials can yield on them.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public static Tutorial I;

	public enum State {
		Done = 0,
		BEFORE = 1,
		Teach_Word = 2,
		Teach_Ninja = 3,
		Teach_FirstLetter = 4,
		Teach_Density = 5,
		Teach_Reveal = 6
	}

	public State state;

	public Tutorial() { I = this; }

	private State Next(State s) {
		switch (s) {
			case State.BEFORE:              return State.Teach_Word;
			case State.Teach_Word:          return State.Teach_Ninja;
			case State.Teach_Ninja:         return State.Teach_FirstLetter;
			case State.Teach_FirstLetter:   return State.Teach_Density;
			case State.Teach_Density:       return State.Teach_Reveal;
			// Done and any unlisted value also map to Done.
			default: case State.Teach_Reveal:       return State.Done;
		}
	}

	private MonoBehaviour active_tuto;

	void Start () {
		state = State.Teach_Word;
		Init();
	}

	void Update () {
		if (active_tuto)
			return;

		// This is checked before advancing, so the shop unlocks when the density or show-all
		// tutorial ends.
		if (state >= State.Teach_Density) {
			Inactive shop = HUD.I.gameObject.FindFirst<Inactive>("Shop");
			if (shop) {
				shop.WithState(true);
				Destroy(shop);
			}
		}

		state = Next(state);
		Init();
	}

	// Merging tutorials into a One That Rules Them All
	void Init() {
		if (active_tuto)
			Destroy(active_tuto);

		switch (state) {
			case State.Done:
				Destroy(this);
				break;
			case State.Teach_Word: {
				var tw = gameObject.Add<TutoWord>();
				tw.Init();
				active_tuto = tw;
				break;
			}
			case State.Teach_Ninja:
				PointArrow(1, "Bonus Ninja");
				break;
			case State.Teach_FirstLetter:
				PointArrow(2, "Bonus Reveal First");
				break;
			case State.Teach_Density:
				PointArrow(3, "Bonus Density");
				break;
			case State.Teach_Reveal:
				// Level -1 makes the arrow wait for the hard difficulty instead of a level.
				PointArrow(-1, "Bonus Show All");
				break;
		}
	}

	void PointArrow(int lvl, string bonus_name) {
		var pa = gameObject.Add<PointingArrow>();
		pa.Target(lvl, HUD.I.gameObject.RecChild(bonus_name));
		active_tuto = pa;
	}

	static public IEnumerator DoWaitForInGame() {
		while (Automata.I.current != InGame.I.gameObject || Automata.I.popup != null)
			yield return 0;
	}

	static public IEnumerator DoWaitForLevel(int n) {
		while (Pref.I.Level.Value < n)
			yield return 0;
	}

	public Coroutine WaitForInGame() {
		return StartCoroutine(DoWaitForInGame());
	}

	public Coroutine WaitForLevel(int n) {
		return StartCoroutine(DoWaitForLevel(n));
	}
}
