using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Clock : MonoBehaviour {
    public Timer timer;
    /// <summary>
    /// The most recently constructed clock becomes I. Clean restarts the elapsed time by replacing
    /// the timer.
    /// </summary>
    public Clock() { this.Clean(); I = this; }
    public void Clean() {
        this.timer = new Timer();
    }
    UILabel lbl;
    void Start() {
        lbl = SuckLess.Get<UILabel>(gameObject, "Label");
    }
    void Update() {
        lbl.text = this.timer.Elapsed().ShowTime();
    }
    public static Clock I;
}
