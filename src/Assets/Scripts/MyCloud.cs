using UnityEngine;
using System.Collections;

public class MyCloud : MonoBehaviour {
	public static MyCloud I;
	public bool received;
	public string cloud_datas;
	
	public MyCloud() {
		I = this;
	}
	
	void Awake() {
		PluginScript.Instance.initCloud();


		// Writes a random value under "hurryup" now and again two seconds later.
		PluginScript.Instance.saveIntForCloud("hurryup", Random.Range(1000, 10000));
		StartCoroutine(hurryUpCloud());
	}
	
	IEnumerator hurryUpCloud() {
		yield return new WaitForSeconds(2);
		PluginScript.Instance.saveIntForCloud("hurryup", Random.Range(1000, 10000));
	}
	
	void OnCloudChange(string s) {
		if (s == null) { return; }
		received = true;
		
		// Expects "name/value"; the name ends at the first slash, so the value may itself hold
		// slashes.
		int slash_pos = s.IndexOf('/');
		string cloud_name = s.Substring(0, slash_pos);
		cloud_datas = s.Substring(slash_pos+1);
		
		// A name never registered through Memory.Get comes back as BOOL, the enum's first value.
		var kind = Memory.KindOf(cloud_name);
		switch (kind) {
		case Memory.Kind.BOOL: {
			var local = Memory.Get(cloud_name, false);

			// On ne met que si == false car l'achat iap est insensible au cloud, on ne veut
			// pas l'annuler si on ne trouve pas l'achat chez google.

			local.Value = local.Value || (int.Parse(cloud_datas) == 1);
			// Bools only ever turn on from the cloud; a stored true is never cleared.
			break;
		}
		case Memory.Kind.INT: {
			var local = Memory.Get(cloud_name, 0);
				// Pour le score, on ne prend que le plus grand
				local.Value = Mathf.Max(local.Value, int.Parse(cloud_datas));
			// Ints keep the larger of local and cloud, so a lower cloud value is ignored.
			break;
		}
		case Memory.Kind.STRING: {
			var local = Memory.Get(cloud_name, string.Empty);
			// Strings take the cloud value as is.
			local.Value = cloud_datas;
			break;
		}
		}
	}
	
	void OnCloudFinish() {
	}
}
