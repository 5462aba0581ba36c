/*
 * Lays out a button background around its label each frame, in the editor too. It uses either
 * three pieces (Left, Center, Right) or a NinePatch sprite, chosen by theme.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BG_Button : MonoBehaviour {

	UILabel label;
	UISprite left, center, right, ninepatch;
	public bool off = false;
	public bool fill = true;
	GameObject center_rotate;

	void Start () {

		label = SuckLess.Get<UILabel> (gameObject, "Label");
		left = SuckLess.Get<UISprite> (gameObject, "Left");
		center = SuckLess.FindFirst<UISprite> (gameObject, "Center");
		right = SuckLess.Get<UISprite> (gameObject, "Right");
		center_rotate = SuckLess.Get (gameObject, "Center Rotate");
        ninepatch = SuckLess.Get<UISprite>(gameObject, "NinePatch");

        if (!ninepatch) return;
        // The NinePatch rotation is reset once so that its sizing in Update is not affected by a
        // rotation.
        ninepatch.transform.localRotation = Quaternion.Euler(0,0,0);

	}

	void Update () {
		if (off) return;

		float l = 0.4f * left.transform.localScale.x;
		float r = 0.4f * right.transform.localScale.x;

		var size = SuckLess.LabelSize(label.gameObject);
		float depth = 15f;
		// Height is the label height plus 15 on each side. For example, a 100×20 label gives h 50.
		float h = 2f * depth + size.y;
		float half_label_width = size.x / 2f;
		float center_w = (size.x - 0.6f * left.transform.localScale.x - 0.6f * right.transform.localScale.x) / 2f;
		center_w += 1f;
		// Theme 0 uses exactly half the label width for the centre.
		if (Themes.I.loaded_index == 0) center_w = half_label_width;

		if (fill) {
			left.transform.localPosition = new Vector3(-half_label_width - l, 0f, 0f);
			right.transform.localPosition = new Vector3(half_label_width + r, 0f, 0f);
			center_rotate.transform.localPosition = new Vector3(-center_w, 0f, 0f);
			// fillAmount is the centre width as a fraction of the centre's y scale.
			center.fillAmount = center_w * 2f / center.transform.localScale.y;
			center.transform.WithW (h);
		} else {
			// Side offsets are tuned for a height of 115 and scale with h. The side pieces then
			// get 95/115 of h, so h 50 becomes about 41.3.
			var modifier = h / 115f;
			var w = 2f * depth + size.x;
			left.transform.localPosition = new Vector3(-half_label_width - 2f * l, -13f * modifier, 0f);
			right.transform.localPosition = new Vector3(half_label_width + 1.8f * r, -13f * modifier, 0f);
			center.transform.WithW (w);
			center.transform.WithH (h);
			center_rotate.transform.localPosition = Vector3.zero;
			h = 95f * h / 115f;
		}

		left.transform.WithH (h);
		right.transform.WithH (h);

        // The three pieces are used when there is no NinePatch or when theme 0 is loaded;
        // otherwise the NinePatch is used.
        var useStyle1 = ninepatch == null || Themes.I.loaded_index == 0;
        left.gameObject.SetActive(useStyle1);
        right.gameObject.SetActive(useStyle1);
        center.gameObject.SetActive(useStyle1);
        if (ninepatch)
        {
            ninepatch.gameObject.SetActive(!useStyle1);
            // The NinePatch gets the same h and the label width plus 45. For example, a 100-wide
            // label in fill mode gives 50 by 145.
            ninepatch.transform.WithHW(h, size.x + 3f * depth);
        }
	}
}
