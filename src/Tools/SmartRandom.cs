using UnityEngine;

public class SmartRandom {
	// On génère des nombres aléatoires en vérifiant qu'ils n'ont pas été générés
	// lors des 'n' derniers tirages.
	private int[] cache;
	
	public SmartRandom(int history_size = 100) {
		// Slots start at -1, which Random.Range(0, n) never returns, so they never block a draw.
		this.cache = new int[history_size];
		for (int i = 0; i < cache.Length; i++) {
			cache[i] = -1;
		}
	}
	
	/// <summary>
	/// max_value must exceed history_size: with both at 100, once all 100 values are in history
	/// every draw is rejected and the loop never ends.
	/// </summary>
	public int Int(int max_value) {
		while (true) {
			int r = Random.Range(0, max_value);
			bool success = true;
			foreach (var i in cache) {
				if (i == r) { 
					success = false;
					break;
				}
			}
			
			if (!success) {
				continue;
			}
			
			int max = cache.Length-1;
			for (int i = 0; i < max; i++) {
				cache[i] = cache[i+1];
			}
			cache[max] = r;
			
			return r;
		}
	}
}
