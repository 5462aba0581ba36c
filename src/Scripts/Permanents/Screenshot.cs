/*
 * Captures screenshots. In Update, F9 or the doit flag saves the next unused screenshotN.png at
 * double resolution. The Arthur coroutine batch-captures images: it loops over every language, six
 * device sizes and five levels, sets the window resolution, builds a level with AutoPlay and saves
 * into a per-language folder. SetResolution and DoScreenshot together keep the window 800 wide and
 * upscale the capture to near the target width.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Screenshot : MonoBehaviour
{
	private int screenshotCount;

	public bool doit;
	public bool doit_big;

	void Update()
	{
		if (Input.GetKeyDown("f9") || doit)
		{
			doit = false;

			string filename;

			// The counter keeps rising across presses and skips names already on disk, so an
			// existing file is not overwritten.
			do {
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png";
			} while (File.Exists(filename));

			Debug.LogWarning("[SCREENSHOT] Taking " + filename);
			Application.CaptureScreenshot(filename, 2);
		} else if (doit_big) {
			doit_big = false;
		}
	}

	void Start () {
	}

	IEnumerator Arthur() {
		yield return new WaitForSeconds(2);
		Preview.I.RestoreIngame();
		Loader.difficulty = Diff.EASY;
		InGame.I.MakeLevel();
		Automata.I.Show(InGame.I);

		string[] names   = { "android", "android", "android", "iphone4", "iphone5", "ipad" };
		int[]    widths  = {       480 ,       800 ,        1600 ,      640 ,       640 ,  1536 };
		int[]    heights = {       800 ,       1280,        2560 ,      960 ,      1136 ,  2048 };
		int N = names.Length;

		string[] lgs = Language.langs;

		foreach (string lg in lgs)
		{
			Pref.I.Lang.Value = lg;
			for (int i = 0; i < N; ++i)
			{
				yield return StartCoroutine(SetResolution(widths[i], heights[i]));

				for (int level = 0; level < 5; ++level) {
					// Levels 0 to 4 alternate themes 0,1,0,1,0. Only level 2 is hard, and level 3
					// also fires the density bonus.
					Themes.I.LoadTheme(level % 2);

					var old = Grid.I.gameObject.GetComponent<AutoPlay>();

					if (old) GameObject.Destroy(old);

					Loader.difficulty = level == 2 ? Diff.HARD : Diff.EASY;

					InGame.I.MakeLevel();

					var ap = Grid.I.gameObject.Add<AutoPlay>();
					ap.fast = true;

					if (level == 3) {
						yield return new WaitForSeconds(1);
						StartCoroutine(HUD.I.Bonus_Density());
					}

					yield return new WaitForSeconds(4);


					string path = Application.dataPath + "/../__Screenshots/" + lg + "/";

					if (!Directory.Exists(path)) {
						Directory.CreateDirectory(path);
					}

					yield return new WaitForEndOfFrame();

					int width = widths[i];
					int height = heights[i];

					DoScreenshot(path + width + "x" + height + "." + names[i] + "_" + level, width, height);
				}
			}
		}
	}

	IEnumerator SetResolution(int width, int height) {
		int max_width = 800;
		int w = max_width;
		// The height keeps the target aspect at width 800: 1536x2048 gives ceil(1066.67) = 1067.
		int h = (int) Mathf.Ceil(w * height / (float) width);
		if (Screen.width != w || Screen.height != h) {
			Screen.SetResolution(w, h, false);

			for (int i = 0; i < 10; ++i)
				yield return new WaitForEndOfFrame();
		}
	}




	void DoScreenshot(string name, int width, int height)
	{
		int MAX_COVERAGE = 800;

		string final_name = name + ".png";

		Debug.Log("Screenshot at " + final_name);

		// The supersize factor is ceil(width/800). A 1536 width gives 2, so an 800x1067 window
		// saves as 1600x2134; a 480 width gives 1.
		Application.CaptureScreenshot(final_name, (int) Mathf.Ceil(width / (float) MAX_COVERAGE));
	}

}
