/*
 * After SpawnCoin is set true, the next Update moves the coin to a random spot within ±3.5 by ±3,
 * shows it, then clears the flag.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {

	public static CoinSpawner instance;
	public GameObject coin;
	private bool spawnCoin;

	public bool SpawnCoin
	{
		set{
			this.spawnCoin = value;
		}
	}

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}

	void Update () {
		if (spawnCoin) {
			coin.transform.position = new Vector2 (Random.Range (-3.5f, 3.5f), Random.Range (-3f, 3f));
			coin.SetActive (true);
			spawnCoin = false;
		}
	}
}
