/*
 * On Awake, registers the three products with the plugin, each with its displayed price. On a
 * successful purchase, credits the coins at the same index. ids, prices and coins are parallel
 * arrays, so they must keep the same order and length.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyInApp : MonoBehaviour {

	public static string[] ids= new string[]{
		D.package_name + ".InApp1",
		D.package_name + ".InApp2",
		D.package_name + ".InApp3",
	};

	public static string[] prices = new string[]{
		"DOL 0.99",
		"DOL 1.99",
		"DOL 3.99",
	};


	public static int[] coins = new int[]{
		500,
		2000,
		10000,
	};


	void Awake () {

		var p = PluginScript.Instance;

		// The loop follows ids, so prices needs at least as many entries.
		int nb = ids.Length;

		var listInApp = new List<InApp>();
		for (int i = 0; i < nb; i++) {
			listInApp.Add(new InApp { identifier = ids[i], price = prices[i] });
		}
		
		p.listInApp = listInApp;
	}



	// Listener


	// Use this for initialization
	void Start () {
	}

	public void OnInAppPrice(string idInApp, string price) {
	}

	public void OnInApp(bool buy, InAppType type, string id) {
		// Every callback is tracked, including failed or unknown ones, before any filtering.
		D.track("InApp/" + buy + "/" + type);

		if (!buy) {
			return;
		}

		if (type != InAppType.InAppBuyed) {
			return;
		}
		if (!ValidID(id)) {
			return;
		}

		var coins_to_add = CoinsValue(id);
		Pref.I.Money.Value += coins_to_add;
		// Setting this flag stops D.ShowAds from showing banners.
		Pref.I.UsedInApp.Value = true;


	}

	public bool ValidID(string id) {
		int nb = ids.Length;
		for (int i = 0; i < nb; i++) {
			if (id == ids[i]) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Finds the id's index and returns the coin amount at that index. For example, ".InApp2" is
	/// index 1, giving 2000. An unknown id gives 0.
	/// </summary>
	public int CoinsValue(string id) {
		int nb = ids.Length;
		for (int i = 0; i < nb; i++) {
			if (id == ids[i]) {
				return coins[i];
			}
		}
		return 0;
	}
}
