/*
 * Tracks a stored count for a bonus, defaulting to 5 under its name, and keeps its PressMe button
 * active only while the bonus can be used. A use needs a positive count and either a level other
 * than the last one it was used in, or, for a non-permanent bonus, at least 3 s of clock time
 * since the last use. Use repeats that check, then decrements the count and records the level and
 * time.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public string bonus_name;
    public int level_used = -1;

    void Start()
    {
        // An empty bonus_name falls back to the GameObject name, which becomes the key of the
        // stored count.
        if (SuckLess.IsEmpty(bonus_name)) bonus_name = name;
        Quantity = Memory.Get(bonus_name, 5);
        lbl = SuckLess.Get<UILabel>(gameObject, "Quantity");
        Quantity.OnChange += (v) => { lbl.text = "" + v; };
        Quantity.Refresh();
    }

    void Update()
    {
        var bt = SuckLess.Get<PressMe>(gameObject);
        var is_active = bt.is_active;
        var can_use = CanUse();
        // Make is called only when the state differs.
        if (is_active != can_use)
            bt.Make(can_use);
    }

    public Persistant_int Quantity;
    public UILabel lbl;

    public bool CanUse()
    {
        if (Quantity.Value <= 0) return false;
        // level_used starts at -1, so the first use in any level passes here.
        if (level_used != Pref.I.Level.Value)
            return true;
        if (permanent == true)
            return false;

        var t = Clock.I.timer.Elapsed();
        if (t - last_time_use < 3.0f) return false;
        return true;
    }

    public float last_time_use;
    public bool permanent;

    public bool Use()
    {
        var ok = CanUse();

        if (ok == false)
            return false;

        Quantity.Value--;
        level_used = Pref.I.Level.Value;
        last_time_use = Clock.I.timer.Elapsed();
        return true;
    }
}
