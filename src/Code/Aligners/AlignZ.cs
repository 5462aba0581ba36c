/*
 * Each frame, spreads this object's direct children along z and gives their Blindfold sprites
 * increasing depths. One counter drives both, so a Blindfold child pushes later children further
 * along.
 */
using UnityEngine;

public class AlignZ : MonoBehaviour {

	void Start () {

	}
	
	void Update () {

		// Example: child 1 with no Blindfold gets c=1 and z=-90. Child 2 with a three-part
		// Blindfold gets z=-80 and depths 2, 3, 4. Child 3 then gets z=-40.
		var c = 0;

		foreach (Transform t in transform) {
			++c;
			SuckLess.AtZ(t, -100 + 10 * c);

			var blindfold = SuckLess.Get<Blindfold>(t.gameObject);
			if (blindfold == null) continue;

			if (blindfold.left) blindfold.left.depth = c++;
			if (blindfold.center) blindfold.center.depth = c++;
			if (blindfold.right) blindfold.right.depth = c++;

		}

	}

}
