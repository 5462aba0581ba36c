/*
 * Translate keeps a UILabel in the current language, translating it again only when
 * TextManager.I.lang changes. Tween calls Run each frame with the elapsed fraction of Length, and
 * once past the end calls Run(1), OnFinish, and removes itself.
 */
using UnityEngine;

public class Translate: MonoBehaviour {
	public string id;
	UILabel lbl;
	public bool Captitalize;
	public string lang;

	void Start() {
		lang = null;
		lbl = SuckLess.Get<UILabel>(gameObject);
		Update();
	}
	
	void Update() {
		var lg = TextManager.I.lang;
		if (lang == lg) {
			return;
		}
		lang = lg;
		
		string txt = lbl.text;
		if (SuckLess.IsEmpty(id)) {
			// Without an id, the label's text is looked up as English; the id found is kept, so
			// later changes never look up translated text.
			id = TextManager.FindId(lbl.text);
		}
		
		if (!SuckLess.IsEmpty(id)) {
			txt = TextManager.GetText(id);
		}
		if (!SuckLess.IsEmpty(txt)) {
			if (Captitalize) txt = txt.ToUpper();
			lbl.text = txt;
		}
	}
}





public class Tween: MonoBehaviour {
	public float Length = 0.8f;
	public bool debug;
	public event System.Action<float> Run = (float dt) => {};
	
	bool started = false;
	public float start;
	public Timer timer;
	public Tween() {
		timer = new Timer();
	}
	
	void Update() {
		if (!started) {
			Start();
			started = true;
		}
		if (!gameObject) return;
		float elapse = timer.Elapsed();
		float r = elapse/Length;
		if (r < 0) return;
		if (r > 1) {
			Run(1);
			OnFinish();
			Destroy(this);
		} else {
			Run(r);
		}
	}
	
	public event System.Action OnFinish = () => {};
	
	public void Start() {
		start = Time.time;
		timer.Restart();
	}
	public void Init() {
		Start();
		Run(0);
	}
}
