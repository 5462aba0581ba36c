/*
 * Shows the partial word being selected as a big label over a background, fading both in while a
 * selection exists and out otherwise. It looks up the selection both forward and reversed with
 * FindSimilar and shows the match, with the selected letters flagged in color_mask. The text is
 * updated and the next crayon sound played only when the selection changes.
 */
using System;
using UnityEngine;

public class Completion : MonoBehaviour
{
    UILabel lbl;
    UISprite bg;
    void Start()
    {
        sound_index = 0;
        lbl = SuckLess.Get<UILabel>(gameObject, "Big Word");
        bg = SuckLess.Get<UISprite>(gameObject, "Cache Words");
    }

    string previous;
    int sound_index;

    string Reverse(string s)
    {
        string build = "";
        for (int i = 0; i < s.Length; i++)
        {
            build = s[i] + build;
        }
        return build;
    }

    void Update()
    {
        var just_found = InGame.I.PartialWord();
        var just_found_rev = just_found == null ? null : Reverse(just_found);

        const float NO = 0;
        const float YES = 1;
        var fill_a = NO;
        if (just_found != null) fill_a = YES;

        const float SLOW_DOWN = 1.3f;

        // Each frame an alpha moves 1/1.3 of the way to its target, which is 0.8 for the
        // background and 1 for the label. From 0, the background reaches about 0.615 after one
        // frame, so the speed depends on frame rate.
        bg.alpha += (.8f * fill_a - bg.alpha) / SLOW_DOWN;
        lbl.alpha += (-lbl.alpha + fill_a) / SLOW_DOWN;
        lbl.alt_color = new Color(1, 1, 1, lbl.alpha);

        // just_found_rev is null exactly when just_found is, so this tests for no selection.
        if (just_found == null && just_found_rev == null)
        {
            previous = null;
            return;
        }

        string s;
        var a_f = InGame.I.FindSimilar(just_found);
        string b_f = InGame.I.FindSimilar(just_found_rev);

        // The reversed match is used only when the forward one fails, and just_found is then
        // replaced so the mask and change check use the reversed text.
        if (a_f == null && b_f != null) { s = b_f; just_found = just_found_rev; }
        else { s = a_f; }

        var found = s != null;
        if (!found) s = just_found;

        if (!found)
        {
            lbl.color_mask = null;
        }
        else
        {
            var L = s.Length;
            var mask = lbl.color_mask;
            // The existing mask array is reused when its length already fits.
            if (mask == null || mask.Length != L)
                mask = new bool[L];

            for (int k = 0; k < L; k++)
                mask[k] = false;
            // For selection "AT" in match "CATS", start is 1 and the mask becomes false, true,
            // true, false.
            var start = s.IndexOf(just_found);
            for (int k = 0; k < just_found.Length; k++)
                mask[start + k] = true;
            lbl.color_mask = mask;
        }

        if (previous == just_found) return;
        previous = just_found;

        lbl.text = s;
        lbl.MarkAsChanged();

        Sounds.I.crayons[sound_index].P();
        // The index wraps around the crayons array.
        sound_index = (sound_index + 1) % Sounds.I.crayons.Length;
    }
}
