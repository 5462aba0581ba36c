/*
 * After a level, raises the stored level, then animates the total-time label up to the clock's
 * elapsed time in 60-second segments, losing one of three stars at each boundary reached, with
 * shake, blink and a sound. Stars and money are credited from the elapsed time. Next closes the
 * popup and builds the next level once the grid has disappeared.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class EndGame : MonoBehaviour {
	public static EndGame I;
	
	public EndGame () {
		I = this;
	}
	
	public static int time_star = 60;
	
	// Use this for initialization
	void Start () {
		this.Find("Next").OnClick("p").Run += () => {
			D.track("EndGame/Next");
			Automata.I.ClosePopup();
			StartCoroutine(StartLevel());
		};
	}
	
	IEnumerator StartLevel() {
		Grid.I.Disapear();
		yield return new WaitForSeconds(0.3f);
		InGame.I.MakeLevel();
	}
	
	void OnBack() {
		Automata.I.Show(Home.I);
	}
	
	void OnEnter() {
		Pref.I.Level.Value = Pref.I.Level.Value+1;
		gameObject.FindFirst<Stars>("Stars").WithStars(3);
		float target_time = Clock.I.timer.Elapsed();
		StartCoroutine(UpdateClock(target_time));
	}


	int NbStars(float target_time) {
		// Each full 60 seconds costs a star, clamped to 0–3: 130 s gives t=2 and 1 star, and 200 s
		// gives none.
		int t = (int) Mathf.Floor(target_time / time_star);
		if (t >= 3) t = 3;
		if (t <= 0) t = 0;
		return 3-t;
	}

	IEnumerator UpdateClock(float target_time) {
		int gain_stars = NbStars(target_time);
		D.track("EndGame/Stars/"+gain_stars);
		// The star total is credited from the time alone, before the animation plays.
		Pref.I.AccStars.Value += gain_stars;
		
		float start = Time.time;
		float dt = 0;
		
		float real_to = 0;
		int lost_stars = 0;
		float from = 0;
		
		var stars = gameObject.FindFirst<Stars>("Stars");
		
		while (true) {
			from = lost_stars * time_star;
			float to;
			// After three lost stars, the last segment runs straight to the final time.
			if (lost_stars >= 3) {
				to = real_to = target_time;
			}
			else {					
				to = (lost_stars+1) * time_star;
				real_to = to;
				to = Mathf.Min(to, target_time);
			}
			
			float now = Time.time;
			dt = (now - start)/0.5f;
			float t = Mathf.Clamp(dt, 0, 1);
			
			t = 1-t;
			// Ease-out over 0.5 s, t=1-(1-dt)^2, so the label slows as it nears the segment end.
			t = 1-t*t;
			float n = (from)*(1-t) + (to)*t;
			
			gameObject.FindFirst<UILabel>("Total Time").text = n.ShowTime();
			if (dt > 1) {
				// A segment cut short of its full 60 s holds the final time, so counting stops
				// there; for 130 s, segments 0–60 and 60–120 each cost a star and 120–130 ends it.
				if (real_to > target_time) {
					break;
				} else {
					lost_stars++;
					if (lost_stars > 3) break;
					StartCoroutine("Shake");
					stars.UpdateNumber(3-lost_stars);
					Sounds.I.star[3-lost_stars].P();
					yield return StartCoroutine(DoBlink());
					StopCoroutine("Shake");
					start = Time.time;
				} 
			} else {
				yield return 0;
			}
		}

		int nb_stars = Mathf.Max(0, 3-lost_stars);
		Pref.I.Money.Value += 1+nb_stars;
		if (lost_stars == 0) {
			Sounds.I.victoire.P();
			Sounds.I.three_stars.P();
		} else {
			if (nb_stars > 0) {
				Sounds.I.yeah.P();
			} else {
				Sounds.I.defaite.P();
			}
		}
		
		for (int i=0; i<nb_stars; i++) {
			stars.stars[i].Bump();
		}
	}
	
	IEnumerator DoBlink() {
		var lbl = gameObject.FindFirst<UILabel>("Total Time");
		float start = Time.time;
		float dt = 0;
		Vector3 txt_size = lbl.transform.localScale;
		while((dt = Time.time - start) < 1f) {
			float t = Blink.F(dt);
			float s = 0.9f + 0.1f * t;
			lbl.transform.localScale = txt_size * s;
			yield return 0;
		}
	}
	
	IEnumerator Shake() {
		var start = Time.time;
		var t = gameObject.FindFirst<UISprite>("Icon").transform;
		var ampl = 0.05235988f;
		while(true) {
			var now = Time.time;
			var dt = now - start;
			dt = ampl * Mathf.Sin(Mathf.PI * dt * 12f);
			t.localRotation = Quaternion.EulerAngles(0,0,dt);
			yield return 0;
		}
	}
}
