/*
 * Builds seven achievement trackers at start, each tied to a stored counter for accumulated words
 * or stars, and reports each counter change to the plugin as an achievement increment. It also
 * submits the accumulated-letters value as score 0 whenever that value changes.
 */
using UnityEngine;

public class Achiev : MonoBehaviour {
	public Progress[] achievements;

	void Start() {
		achievements = new Progress[] {
			new Progress(D.package_name + ".Found20words   ", 1, 20, Pref.I.AccWords),
			new Progress(D.package_name + ".Found500words  ", 2, 500, Pref.I.AccWords),
			new Progress(D.package_name + ".Found2000words ", 3, 2000, Pref.I.AccWords),
			new Progress(D.package_name + ".Found10000words", 4, 10000, Pref.I.AccWords),
			new Progress(D.package_name + ".100Stars       ", 5, 100, Pref.I.AccStars),
			new Progress(D.package_name + ".2000Stars      ", 6, 2000, Pref.I.AccStars),
			new Progress(D.package_name + ".10000Stars     ", 7, 10000, Pref.I.AccStars),
		};

		Pref.I.AccLetters.OnChange += (score) => {
			PluginScript.Instance.submitScore(0, score);
		};
	}
	
	public class Progress {
		public string name;
		public int id;
		public Persistant<int> p;
		public int max_value;
		public int previous_percent;
		public int previous_value;
		
		public Progress(string n, int a, int m, Persistant_int p) {
			this.name = n;
			// Converts the one-based number to a zero-based id, so 1 to 7 become 0 to 6.
			this.id = a - 1;
			this.max_value = m;
			this.p = p;

			p.OnChange += Update;

			// Starting from the stored value means the first change reports only the difference.
			// For example, stored 18 and new 20 gives an increment of 2.
			previous_value = p.Value;
		}
		
		void Update(int k) {
			int percent = 100 * k / max_value;
			int inc = k - previous_value;
			if (inc != 0) {
				D.Plugin.submitAchievementAndroidIncrement(id, inc);
			}
			previous_percent = percent;
			previous_value = k;
		}
	}
}
