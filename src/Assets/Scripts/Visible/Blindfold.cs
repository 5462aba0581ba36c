/*
 * Covers a word object with a three-piece strip of left, center and right sprites that follows the
 * word, carries a small random tilt and height, and animates on and off. Start caches the pieces,
 * the Sprites animation on the right piece, and the random tilt and height. Each frame Update
 * places and scales the strip over the word, and ties the center fill and the right piece's
 * position to the animation's dt. Create and Remove both restart that animation, Create reversed
 * and Remove forward, then fade the pieces' alpha in or out after a 0.4 s delay. Remove destroys
 * the strip at the end, and Update destroys it as soon as the word is gone.
 */
using UnityEngine;
using System.Collections;

public class Blindfold : MonoBehaviour {
  public GameObject word;
  Sprites anim;
  public UISprite left;
  public UISprite center;
  public UISprite right;
  float center_w;
  public Vector3 size;
  public Quaternion rot;
  public Quaternion zero;
  public float ratio_height;
  public Anim global_anim;

  void Start() {
    // With no word, Start returns before caching anything, and Update destroys the object on its
    // first frame because its word check fails.
    if (word == null)
      return;
    name = "Blindfold of '" + word.name + "'";
    left = SuckLess.FindFirst<UISprite>(gameObject, "Left");
    right = SuckLess.FindFirst<UISprite>(gameObject, "Right");
    center = SuckLess.FindFirst<UISprite>(gameObject, "Center");
    center_w = center.transform.localScale.x;
    anim = SuckLess.Get<Sprites>(right.gameObject);
    size = SuckLess.Size(gameObject);

    // Quaternion.EulerAngles takes radians, so ±4 degrees is converted before a random angle is
    // picked.
    float max_angle = 4 * Mathf.Deg2Rad;
    rot = Quaternion.EulerAngles(0, 0, Random.Range(-max_angle, max_angle));
    zero = Quaternion.EulerAngles(0, 0, 0);
    ratio_height = Random.Range(.8f, 1f);
  }

  void OnDestroy() {
    Destroy(global_anim);
  }

  Vector3 ws_size;
  Vector3 bs_size;
  Vector3 align_size;
  PSD_Import right_psd;
  void Update() {
    if (!word) {
      Destroy(gameObject);
      return;
    }

    // Placement below works from an unrotated transform, and the random tilt is set again after
    // scaling.
    transform.localRotation = zero;

    // A zero vector means "not measured yet", so each size is measured once and then cached.
    if (align_size == Vector3.zero)
      align_size = SuckLess.Size(SuckLess.Get(gameObject, "Align"));
    size = align_size;

    if (ws_size == Vector3.zero)
      ws_size = SuckLess.Size(word);
    if (bs_size == Vector3.zero)
      bs_size = SuckLess.Size(word);
    var s = ws_size;
      transform.position = word.transform.position;
      transform.localScale = 1.2f * SuckLess.InverseScaleBy(s, size);
      transform.localPosition += new Vector3(0.1f * s.x, 0, 0);
      transform.localRotation = rot;

      SuckLess.WithScaleHW(transform, ratio_height, 1);

      // At anim.dt 0, dt is 1 and the center is fully filled. At anim.dt 0.5, dt is 0.4 and
      // fillAmount is 0.3. The right piece sits at center x plus center_w × dt, so it follows the
      // filled edge.
      float dt = 1 - 1.2f * anim.dt;
      float center_w_1 = this.center_w*dt;
      center.fillAmount = Mathf.Clamp(dt - .1f, 0, 1);

      // The right piece's PSD_Import is fetched once, and its y is kept so that only x moves.
      if (right_psd == null)
          right_psd = SuckLess.Get<PSD_Import> (right.gameObject);
      SuckLess.AtXY (right.transform, center.transform.localPosition.x + center_w_1, right_psd.pos.y);
    }

    public void Create()
    {
        anim.reverse = true;
        anim.running = true;
        anim.Start();
        StartCoroutine(DoCreate());
    }

    IEnumerator DoCreate()
    {
        // Multiplying by 8 makes the fade last 1/8 s; for example, 0.0625 s in gives alpha 0.5.
        // The final alphas are set after the loop because the last frame stops below 1.
        yield return new WaitForSeconds(.4f);
        var start = Time.time;

        while (true)
        {
            float percent = (Time.time - start) * 8;
            if (percent >= 1)
                break;

            left.alpha = percent;
            center.alpha = right.alpha = percent;

            yield return 0;
        }

        left.alpha = 1;
        center.alpha = right.alpha = 1;
    }

    public void Remove()
    {
        anim.reverse = false;
        anim.running = true;
        anim.Start();
        Sounds.I.adhesif.P();
        StartCoroutine(DoRemove());
    }

    IEnumerator DoRemove()
    {
        yield return new WaitForSeconds(.4f);
        var start = Time.time;

        float percent = 0;
        while ((percent = (Time.time - start) * 8) < 1)
        {
            left.alpha = 1 - percent;
            center.alpha = right.alpha = 1 - percent;
            yield return 0;
        }

        left.alpha = 0;
        center.alpha = right.alpha = 0;
        // The strip destroys itself once transparent, and OnDestroy then destroys global_anim.
        Destroy(gameObject);
    }
}
