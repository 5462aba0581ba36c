/*
 * Runs the shop popup: coin purchases of bonuses and the Sunrise theme, quantity and purse labels
 * bound to stored values, and in-app coin packs once their prices are known. Prices are 5 coins
 * per bonus, 18 for one of each, and 1000 for the theme, paid once. Spending goes through
 * Pref.I.Money, whose change handler refreshes the purse and replays its bump. Closing continues
 * the game clock that HUD paused.
 */
using UnityEngine;
using System;
using System.Collections;

public class Shop : MonoBehaviour {
	public static Shop I;
	GameObject not_enough_coins;

	public Shop() { I = this; }

	public static bool inapp_ready = false;
	public static int[] quantities = { 500, 2000, 10000 };
	public static string[] names = {
		D.package_name + ".InApp1",
		D.package_name + ".InApp2",
		D.package_name + ".InApp3"
	};

	/// <summary>
	/// q is 1-based and must index names after the decrement. The bonus figure is a tenth of the
	/// coins (500 gives 50, 2000 gives 200, 10000 gives 1000), each replacing XXX in the localized
	/// text.
	/// </summary>
	void Coins(int q) {
		if (!inapp_ready)
			return;
		--q;
		if (q < 0 || q >= names.Length)
			return;
		string prodCode = Shop.names [q];
		var num_coins = Shop.quantities [q];
		var num_bonus = 3 * num_coins / 30;
		string title = TextManager.GetText ("title_buy_coins").Replace ("XXX", "" + num_coins);
		string desc = TextManager.GetText ("descr_buy_coins").Replace ("XXX", "" + num_bonus);
		Debug.Log ("INAPP: " + title + " => " + desc);
		string payDeveloperPayload = "Purchase " + prodCode;
		PluginScript.Instance.showBuyFeature (prodCode, title, desc, payDeveloperPayload);
	}

	void Start () {
		not_enough_coins = this.Find("NotEnoughCoins");
		not_enough_coins.SetActive(false);
		this.Find("Close").OnClick().Run += () => {
			D.track("Shop/Close");
			OnBack();
		};
		this.Find("Buy All Bonus").OnClick().NoSound().Run += () => {
			D.track("Shop/Buy/Bonus/All");
			BuyAll(18);
		};
		this.Find("Buy Bonus 1").OnClick().NoSound().Run += () => {
			D.track("Shop/Buy/Bonus/1");
			Buy(5, HUD.I.bonuses[0]);
		};
		this.Find("Buy Bonus 2").OnClick().NoSound().Run += () => {
			D.track("Shop/Buy/Bonus/2");
			Buy(5, HUD.I.bonuses[1]);
		};
		this.Find("Buy Bonus 3").OnClick().NoSound().Run += () => {
			D.track("Shop/Buy/Bonus/3");
			Buy(5, HUD.I.bonuses[2]);
		};
		this.Find("Buy Bonus 4").OnClick().NoSound().Run += () => {
			D.track("Shop/Buy/Bonus/4");
			Buy(5, HUD.I.bonuses[3]);
		};
		this.Find("Coins").SetActive(false);
		this.Find("Bonuses").transform.MoveY(170);
		this.Find("Themes").transform.MoveY(80);

		var btn_theme1 = this.Find("Theme1");
		var btn_theme2 = this.Find("Theme2");

		btn_theme1.OnClick().Run += () => {
			D.track("Shop/Theme/Standard");
			Themes.I.fast_index = false;
		};
		btn_theme2.OnClick().NoSound().Run += () => {
			D.track("Shop/Theme/Sunrise");
			const int sunrisePrice = 1000;
			// Money is charged only while the theme isn't owned yet; later taps just select it.
			if (!Pref.I.BoughtTheme2.Value) {
				if (Pref.I.Money.Value < sunrisePrice) {
					NotEnoughCoins ();
					return;
				}
				Sounds.I.buy.P(); //Buy
				Pref.I.Money.Value -= sunrisePrice;
				Pref.I.BoughtTheme2.Value = true;
			}
			if (Pref.I.BoughtTheme2.Value) {
				Themes.I.fast_index = true;
			}
		};
		Pref.I.Theme.OnChange += theme => {
			var sel = btn_theme1;
			var not = btn_theme2;
			// Theme 1 marks the second button as selected. The selected button gets the full 200
			// by 150 size and the other gets 0.7 of it, 140 by 105.
			if(theme == 1) {
				sel = btn_theme2;
				not = btn_theme1;
			}
			float f = .7f;
			sel.transform.localScale = new Vector3(200, 150, 1);
			not.transform.localScale = new Vector3(200 * f, 150 * f, 1);
		};
		Pref.I.Theme.Refresh();

		InitQuantity("Bonus Reveal First", "Buy Bonus 1");
		InitQuantity("Bonus Show All"    , "Buy Bonus 2");
		InitQuantity("Bonus Ninja"       , "Buy Bonus 3");
		InitQuantity("Bonus Density"     , "Buy Bonus 4");

		var purse_go = gameObject.Get("Purse");
		var normal_scale = purse_go.transform.localScale;
		var purse = purse_go.Get<UILabel>("Label");
		Pref.I.Money.OnChange += m => {
			purse.text = "" + m;
			// Scale is reset before restarting because Bump takes its base from the current scale;
			// restarting mid-bump would otherwise grow from an enlarged size.
			StopCoroutine("Bump");
			purse_go.transform.localScale = normal_scale;
			StartCoroutine("Bump", purse_go);
		};
		Pref.I.Money.Refresh();

		var lock_theme2 = this.Find("LockTheme2");
		Pref.I.BoughtTheme2.OnChange += bought => {
			lock_theme2.SetActive(!bought);
		};
		Pref.I.BoughtTheme2.Refresh();
		CheckInAppPrice ();
	}

	IEnumerator Bump(GameObject g) {
		var normal_scale = g.transform.localScale;
		var medium_scale = 2f * normal_scale;
		var start_time = Time.time;
		float f, g1;
		// f runs from 0 to 1 over a third of a second. f(1 - f) rises to 0.25 at f = 0.5 and falls
		// back to 0, so the purse swells and settles.
		while ((f = 3 * (Time.time - start_time)) < 1) {
			g1 = f * (1-f);
			g.transform.localScale = normal_scale.Lerp(g1, medium_scale);
			yield return 0;
		}
		g.transform.localScale = normal_scale;
	}
	void InitQuantity(string name, string target) {
		// Keyed by the same object names HUD uses to find its bonus buttons; each change updates
		// that button's count and the Buy All total.
		var q = Memory.Get(name, 5);
		q.OnChange += v => {
			this.Find(target).Get<UILabel>("Quantity").text = "" + v;
			this.Find("Buy All Bonus").Get<UILabel>("Quantity").text = "" + AllBonusSum();
		};
		q.Refresh();
	}
	void Buy(int price, Bonus bonus) {
		if (Pref.I.Money.Value < price) {
			NotEnoughCoins();
			return;
		}
		Sounds.I.buy.P(); //Buy
		Pref.I.Money.Value -= price;
		bonus.Quantity.Value++;
	}
	void BuyAll(int price) {
		if (Pref.I.Money.Value < price) {
			NotEnoughCoins();
			return;
		}
		Sounds.I.buy.P(); //Buy
		Pref.I.Money.Value -= price;
		// Indices 0 to 3 follow the HUD bonuses order.
		for (int i = 0; i < 4; ++i) {
			var bonus = HUD.I.bonuses[i];
			bonus.Quantity.Value++;
		}
	}
	int AllBonusSum() {
		var hud = HUD.I;
		// Returns 0 when there is no HUD or bonuses array and skips missing entries, so the
		// quantity handler can call it whatever HUD's state.
		if (!hud)
			return 0;
		var bonuses = hud.bonuses;
		if (bonuses == null)
			return 0;
		var sum = 0;
		for (int i = 0; i < 4; ++i) {
			var b = bonuses[i];
			if (!b)
				continue;
			if (b.Quantity == null)
				continue;
			sum += b.Quantity.Value;
		}
		return sum;
	}
	public void OnEnter() {
		CheckInAppPrice ();
	}
	void OnBack() {
		Clock.I.timer.Continue();
		Automata.I.ClosePopup();
	}
	public void CheckInAppPrice () {
		// An empty price for the first product means store info isn't loaded yet, so it is
		// requested. Start and OnEnter both call this, so the check repeats on every OnEnter.
		if (string.IsNullOrEmpty (PluginScript.Instance.listInApp [0].price)) {
			PluginScript.Instance.retrieveInfoInApp ();
		} else {
			inapp_ready = true;
			Action<int> init = i => {
				this.Find("Buy Coins " + i).Get<UILabel>("Price").text = PluginScript.Instance.listInApp[i-1].price;
			};
			init(1); init(2); init(3);
		}
	}
	public void NotEnoughCoins() {
		// Stopping first restarts the three-second notice on repeated taps.
		StopCoroutine("Do_NotEnoughCoins");
		StartCoroutine("Do_NotEnoughCoins");
	}
	IEnumerator Do_NotEnoughCoins() {
		Sounds.I.nemoney.P(); //Nemoney
		var p = not_enough_coins;
		p.SetActive(true);
		yield return new WaitForSeconds(3);
		p.SetActive(false);
	}
}
