/*
 * Checks translation files. RunTest sizes one score, error and total slot per language and starts
 * EnumRun, which handles one language per frame. Test loads that language, EveryFieldsExists
 * counts keys with no translation, and FieldsWith counts keys whose text lacks a required
 * placeholder. The score is the percent passed, and the user's language is restored at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Test_Traduction : MonoBehaviour
{
	public Test_Traduction I;

	public Test_Traduction() {
		I = this;
	}

	public string[] langs = {
		"da","el","en","fr","id","ja","ko","no","pt","ru",
		"sv","th","zh","es","fi","hu","it","ro","tr","de","hi", "pl","ptbr",
	};

	public float[] tests;
	public int[] errors;
	public int[] totals;

	public void Start () {
		tests = null;
		errors = null;
		totals = null;

		// Start replaces the initializer values of langs, fields, XX and XXX with these lists.
		langs = new[] {
			"da","el","en","fr","id","ja","ko","no","pt","ru",
			"sv","th","zh","es","fi","hu","it","ro","tr","de", "pl","ptbr",
		};

		fields = new[] {
			"Play", "buy_coins",
			"choose_difficulty", "continue", "descr_buy_coins", "exit",
			"good_job_0", "good_job_1", "good_job_2", "good_job_3",
			"hard", "languages", "more_games", "n_words", "new_game",
			"next", "no", "normal", "other_games", "pause", "quit",
			"share", "shop", "show_solution", "time_over",
			"title_buy_coins", "yes"
		};

		XX = new string[] { };

		XXX = new[] {
			"descr_buy_coins", "title_buy_coins"
		};
	}

	public void RunTest() {
		int length = langs.Length;
		totals = new int[length];
		errors = new int[length];
		tests = new float[length];

		StartCoroutine(EnumRun());
	}

	public IEnumerator EnumRun () {
		int i = 0;

		foreach (string lg in langs) {
			Test(i, lg);

			// With Start's 27 fields plus two XXX keys, totals is 29, so one error gives 100 -
			// 100/29 ≈ 96.55.
			tests[i] = 100f - 100f * errors[i] / totals[i];

			++i;

			yield return 0;
		}
		TextManager.I.SetLanguage(Pref.I.Lang.Value);
	}

	private void Test(int i, string lg) {
		TextManager.I.lang = lg;
		TextManager.LoadLanguage("string-" + lg);

		EveryFieldsExists(i);
		FieldsWithXX(i);
	}

	private string[] fields = {
		"appname", "app_name", "Words MishMash", "Play", "buy_coins",
		"choose_difficulty", "continue", "descr_buy_coins", "exit",
		"good_job_0", "good_job_1", "good_job_2", "good_job_3",
		"hard", "languages", "more_games", "n_words", "new_game",
		"next", "no", "normal", "other_games", "pause", "quit",
		"share", "shop", "show_solution", "time_over",
		"title_buy_coins", "yes"
	};

	private void EveryFieldsExists(int i) {
		foreach (string f in fields) {
			// Keys are lowercased before lookup, and a null result counts as missing.
			var text = TextManager.GetExactText(f.ToLower());

			if (text == null) {
				Debug.LogError("[TEST] " + f + " has no translation in " + TextManager.I.lang);
				errors[i]++;
			}

			totals[i]++;
		}
	}

	private string[] XX = new string[] { };
	private string[] XXX = {
		"descr_buy_coins", "title_buy_coins"
	};

	private void FieldsWithXX(int i) {
		FieldsWith(i, XX, "XX");
		FieldsWith(i, XXX, "XXX");
	}

	private void FieldsWith(int i, string[] fs, string pattern) {
		string MAGIC = "{{MAGIC}}";

		foreach (string f in fs) {
			string text = TextManager.GetText(f);

			// Replacing the pattern with a marker and then looking for the marker tests whether
			// the pattern occurs at all.
			string after = text.Replace(pattern, MAGIC);

			if (!after.Contains(MAGIC)) {
				Debug.LogError("[TEST] " + f + " has no " + pattern + " in " + TextManager.I.lang + " : " + ShowBytes(pattern) + " ... " + ShowBytes(after));
				errors[i]++;
			}

			totals[i]++;
		}
	}

	private string ShowBytes(string v) { // Some debug is always useful :P
		// Prints the UTF-8 byte values so that look-alike characters show up; for example, "XX"
		// prints as 88,88.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(v);

		string shows = string.Join(",", bytes.Map(a => string.Empty + a));

		return shows;
	}

}
