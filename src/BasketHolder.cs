/*
 * Moves the active basket up and down by speed each physics frame. On SelectBasket it hides that
 * basket and shows the other at a random height between -2 and 2.
 */
using UnityEngine;

public class BasketHolder : MonoBehaviour {

	public static BasketHolder instance;
	public static float speed = 0.01f;
	public Transform[] baskets;
	private int current;
	private float direction = 1;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}

	void FixedUpdate()
	{
		Transform basket = baskets [current];
		basket.position = new Vector2 (basket.position.x, basket.position.y + speed * direction);
		// Flips the direction once the basket passes 2 or -2.
		if (basket.position.y > 2 || basket.position.y < -2) {
			direction = -direction;
		}
	}

	public void SelectBasket()
	{
		baskets [current].gameObject.SetActive (false);
		current = 1 - current;
		baskets [current].position = new Vector2 (baskets [current].position.x, Random.Range (-2f, 2f));
		baskets [current].gameObject.SetActive (true);
	}
}
