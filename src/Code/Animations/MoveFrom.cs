/*
 * Moves the object from `from` to the position it held at Start, through an overshooting ease
 * driven by an Anim on its grandparent.
 */
using UnityEngine;

public class MoveFrom : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	public float Length;

	public void Start () {
		var tr = transform;

		// Overwrites any `to` set beforehand, so only `from` and Length are really configurable.
		to = tr.localPosition;
		
		var anim = SuckLess.Add<Anim> (gameObject.GrandParent ());
		anim.Length = Length;
		anim.Run += (dt) => {
			dt = Ease.CustomOvershoot(dt);
			tr.localPosition = V3Lerp(from, to, dt);
		};

	}

	/// <summary>
	/// t is not clamped, so ease values above 1 carry the object slightly past b; for example, t
	/// 1.005 lands just beyond it.
	/// </summary>
	public static Vector3 V3Lerp(Vector3 a, Vector3 b, float t) {
		return new Vector3(
			t * b.x + (1f - t) * a.x,
			t * b.y + (1f - t) * a.y,
			t * b.z + (1f - t) * a.z
			);
	}

}
