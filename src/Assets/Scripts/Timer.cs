/*
 * Timer counts elapsed seconds with pause and resume, reading Time.time through an optional parent
 * timer; ShowTime formats seconds as mm:ss.
 */
using UnityEngine;

public class Timer {
	bool init;
	float accum,start;
	public bool paused = true;
	public Timer() : this(I) { }
	public static Timer I = new Timer(null);
	
	Timer t;
	public Timer(Timer t) {
		this.t = t;
	}
	
	public float Now() {
		if (t == null) return Time.time;
		return t.Now();
	}

	public void Check() {
		if (init) return;
		init = true;
		Restart();
	}

	public void Restart() {
		paused = false;
		accum = 0;
		start = Now();
	}
	public float Elapsed() {
		Check();
		if (paused) return accum;
		return accum+Now()-start;
	}

	public void Continue() {
		if (!paused) return;
		start = Now();
		paused = false;
	}

	public void Pause() {
		// Folds running time into accum: started at 10 and paused at 14 gives 4; resumed at 20,
		// Elapsed at 23 gives 7.
		accum = Elapsed();
		start = 0;
		paused = true;
	}
	
	public void SetTime(float t) {
		accum = t;
	}
}


public static class Extend_float {
	/// <summary>
	/// 125.7 becomes "02:05".
	/// </summary>
	public static string ShowTime(this float e) {
		int ie = (int)e;
		int min = ie/60;
		int s = ie%60;
		return string.Format("{0:00}:{1:00}", min, s);
	}
}
