// The start does the engine's part: it builds the editor's scene, then plays moves from input.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's objects by hand, then plays moves; the tests reuse both halves.
/// </summary>
public static class Program {

	/// <summary>
	/// Static so the tests can reach the ball's controller; SetField writes into it, so it is set
	/// first.
	/// </summary>
	public static PlayerController player;
	static GameMenuUI menu;

	public static void Main () {
		BuildScene ();
		// Stops when ReadLine returns null at the end of input.
		for (string move; (move = Console.ReadLine ()) != null;) {
			Play (move.Trim ());
		}
	}

	public static void BuildScene () {
		GameObject game = new ();
		game.AddComponent<GameManager> ();
		game.AddComponent<AudioSource> ();
		game.AddComponent<Animation> ();
		// Play prints this image's fillAmount as the time left.
		game.AddComponent<Timer> ().fillImg = game.AddComponent<Image> ();
		GameObject hud = new ("game menu");
		menu = hud.AddComponent<GameMenuUI> ();
		menu.coinText = hud.AddComponent<Text> ();
		menu.scoreText = hud.AddComponent<Text> ();
		menu.coinText.text = menu.scoreText.text = "0";
		CoinScript coinIcon = hud.AddComponent<CoinScript> ();
		coinIcon.images = Skins ("coin");
		coinIcon.mImage = hud.AddComponent<Image> ();
		GameUI ui = game.AddComponent<GameUI> ();
		ui.gameMenuUI = menu;
		ui.gameOverScreen = new GameObject ("game over");
		ui.gameOverScreen.SetActive (false);

		BasketHolder holder = game.AddComponent<BasketHolder> ();
		// Only baskets[0] starts active, which matches BasketHolder's current of 0.
		holder.baskets = new[] { new GameObject ().transform, new GameObject ().transform };
		holder.baskets [1].gameObject.SetActive (false);
		// One collider per tag, so a move naming that tag can touch it.
		foreach (string tag in new[] { "First", "Second", "BasketEdge" }) {
			new GameObject { tag = tag }.AddComponent<Collider2D> ();
		}
		GameObject coin = new ("coin") { tag = "Coin" };
		coin.AddComponent<SpriteRenderer> ();
		coin.AddComponent<Collider2D> ();
		coin.AddComponent<CoinScript> ().images = Skins ("coin");
		game.AddComponent<CoinSpawner> ().coin = coin;

		GameObject ball = new ();
		ball.AddComponent<SpriteRenderer> ();
		ball.AddComponent<Rigidbody2D> ();
		ball.AddComponent<AudioSource> ();
		player = ball.AddComponent<PlayerController> ();
		player.playerBalls = Skins ("ball");
		foreach (string effect in new[] { "smoke", "fire" }) {
			GameObject particles = new (effect);
			particles.SetActive (false);
			SetField (effect + "Effect", particles.AddComponent<ParticleSystem> ());
		}
		SetField ("normal1", new Color (1, 1, 1));
		SetField ("fire1", new Color (1, 0.5f, 0));
		// AddComponent runs only Awake and OnEnable, so Start waits for this first frame, after
		// every field is filled in.
		Engine.Step ();
	}

	// tap, wait SECONDS, or the tag of what the ball touches.
	public static void Play (params string[] moves) {
		foreach (string move in moves) {
			// Tap and wait moves match no tag, so nothing is touched.
			GameObject touched = GameObject.all.Find (g => g.tag == move);
			// Engine.Step clears the flag after one frame, so a tap lasts one frame.
			Input.tap = move == "tap";
			if (move == "BasketEdge") {
				player.gameObject.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = touched });
			} else if (touched) {
				player.gameObject.SendMessage ("OnTriggerEnter2D", touched.GetComponent<Collider2D> ());
			}
			// A wait runs frames until under 0.01 seconds remain; any other move runs one frame.
			// The margin absorbs rounding: with deltaTime 0.02f, wait 0.1 leaves about 2e-9 after
			// five frames, so it stops at five frames, not six.
			for (double time = move.StartsWith ("wait ") ? double.Parse (move.Substring (5)) : 0.02; time > 0.01; time -= Time.deltaTime) {
				Engine.Step ();
			}
			if (move == "BasketEdge") {
				// The contact ends only after the frames, so it spans the whole move.
				player.gameObject.SendMessage ("OnCollisionExit2D", null);
			}
			Vector3 at = player.transform.position;
			Console.WriteLine ($"{move}: score {menu.scoreText.text} coins {menu.coinText.text} saved {GameManager.instance.points} ball ({at.x:0.00}, {at.y:0.00}) "
				+ $"skin {player.GetComponent<SpriteRenderer> ().sprite.name} time {Timer.instance.fillImg.fillAmount:0.00} game over {GameManager.instance.gameOver}");
		}
	}

	/// <summary>
	/// Skin sprites are named with a trailing 0 and 1.
	/// </summary>
	static Sprite[] Skins (string name) => new[] { new Sprite { name = name + " 0" }, new Sprite { name = name + " 1" } };

	// As the editor's inspector does.
	static void SetField (string field, object value) =>
		typeof (PlayerController).GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue (player, value);
}
