/*
 * Holds the player's coin count in a scene singleton that is found on first use. The listener on
 * updatedCoinValue is told after every change. AddCoins goes through SetCoins, so spending with a
 * negative amount notifies too.
 */
using UnityEngine;
using System;

public class CoinController : MonoBehaviour {

	static CoinController _instance;
	public static CoinController instance {
		get {
			if (_instance == null) {
				// Found by searching the scene; if there is no CoinController this returns null
				// and the search runs again on the next use.
				_instance = FindObjectOfType(typeof(CoinController)) as CoinController;
			}
			return _instance;
		}
	}

	public GameObject coinPrefab;

	public Action<int> updatedCoinValue;

	public int coins { get; protected set; }

	public void SetCoins(int amount) {
		coins = amount;
		if (updatedCoinValue != null) {
			updatedCoinValue(coins);
		}
	}

	public void AddCoins(int amount) {
		SetCoins(coins + amount);
	}

	public bool CanMakePurchase(int price) {
		// A price equal to the balance is affordable: 10 coins can buy a 10-coin item.
		return coins >= price;
	}

	// the coins bounce out from the position; each is counted when it reaches the coin counter
	public void SpawnCoins(Vector3 position, int amount) {
		for (int i = 0; i < amount; i++) {
			GameObject clone = Instantiate(coinPrefab, position, Quaternion.identity) as GameObject;
			clone.GetComponent<Coin>().StartCoin();
		}
	}
}
