/*
 * Holds the shared animation length and Ref accessors for Tween.Init. The Transform Ref's writer
 * does nothing, so chain it, as in Transform.Then(LocalScale).
 */
using UnityEngine;

public class G {
  public static float ANIM_LENGTH = 0.4f;


  // Getters and Setters

  public static Ref<GameObject, Transform> Transform = new Ref<GameObject, Transform>(
    o => o.transform, 
    (o,v) => {}
  );


  public static Ref<Transform, Vector3> LocalPosition = new Ref<Transform, Vector3>(
    o => o.localPosition,
    (o,v) => o.localPosition = v
  );


  public static Ref<Transform, Vector3> LocalScale = new Ref<Transform, Vector3>(
    o => o.localScale,
    (o,v) => o.localScale = v
  );
}
