/*
 * Runs the built scene through Program.Play and checks the printed lines, the ball's body and
 * sprite, and the shared instances. Each test's constructor zeroes the saved prefs and rebuilds
 * the scene, so every test starts alike.
 */
using System;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests {
	readonly System.IO.StringWriter output = new ();

	public GameTests () {
		Console.SetOut (output);
		PlayerPrefs.SetInt ("points", 0);
		PlayerPrefs.SetInt ("selectedSkin", 0);
		StartScene ();
	}

	static void StartScene () {
		GameObject.all.Clear ();
		Engine.waiting.Clear ();
		// Awake sets instance only when it is null, so old instances must be cleared or the new
		// scene's components would be ignored.
		foreach (Type type in typeof (GameManager).Assembly.GetTypes ()) { type.GetField ("instance")?.SetValue (null, null); }
		// Reset because the static speed outlives a scene; the Speed test expects it to reach
		// 0.011.
		BasketHolder.speed = 0.01f;
		BuildScene ();
	}

	void Saw (string text) => Assert.Contains (text, output.ToString ());
	/// <summary>
	/// Jumps, waits 30 frames, then touches First and then Second.
	/// </summary>
	static void Basket () => Play ("tap", "wait 0.6", "First", "Second", "wait 0.6");
	static GameObject Find (string name) => GameObject.all.Find (g => g.name == name);
	static Rigidbody2D Body => player.GetComponent<Rigidbody2D> ();
	static SpriteRenderer Sprite => player.GetComponent<SpriteRenderer> ();

	[Fact]
	public void JumpButNotWhilePaused () {
		GameManager.instance.gamePaused = true;
		Play ("tap");
		Assert.Equal (0, Body.velocity.x);
		GameManager.instance.gamePaused = false;
		Play ("tap");
		Saw ("sound: jump");
		Assert.Equal (new Vector2 (1, 5), Body.velocity);
	}

	[Fact]
	public void SpinStopsDuringAContact () {
		// Shortly after a jump the ball meets the edge; the test expects rotation frozen and, one
		// frame later, a smaller angle.
		Play ("tap", "wait 0.1", "BasketEdge");
		float angle = player.transform.eulerAngles.z;
		Assert.Equal (RigidbodyConstraints2D.FreezeRotation, Body.constraints);
		Play ("wait 0.02");
		Assert.True (player.transform.eulerAngles.z < angle);
	}

	[Fact]
	public void Wrap () {
		player.transform.position = new Vector2 (3.6f, 0);
		Play ("wait 0.02");
		player.transform.position = new Vector2 (-3.6f, 0);
		Play ("wait 0.02");
		Saw ("ball (-3.35, ");
		Saw ("ball (3.35, ");
	}

	[Fact]
	public void Facing () {
		Assert.True (Sprite.flipX);
		player.MoveRight = false;
		Play ("wait 0.02");
		Assert.False (Sprite.flipX);
	}

	[Fact]
	public void BasketOnlyFallingThroughFirstThenSecond () {
		Play ("tap", "First", "Second", "wait 0.6", "Second", "First");
		// The first moves expect no basket sound; the later Second and tap expect score 2 and the
		// ball to reverse.
		Assert.DoesNotContain ("basket", output.ToString ());
		Play ("Second", "wait 0.6", "tap");
		Saw ("sound: basket");
		Saw ("tap: score 2");
		Assert.Equal (-1, Body.velocity.x);
	}

	[Fact]
	public void ComboAndBump () {
		Basket ();
		Assert.True (Find ("smoke").activeSelf);
		Basket ();
		Assert.False (Find ("smoke").activeSelf);
		Assert.True (Find ("fire").activeSelf);
		Assert.Equal (new Color (1, 0.5f, 0), Sprite.color);
		Play ("BasketEdge");
		Basket ();
		Saw ("score 7");
		Assert.False (Find ("fire").activeSelf);
		Assert.Equal (new Color (1, 1, 1), Sprite.color);
	}

	[Fact]
	public void Speed () {
		GameManager.instance.currentScore = 14;
		Play ("BasketEdge");
		Basket ();
		Transform basket = BasketHolder.instance.baskets [1];
		float y = basket.position.y;
		Play ("wait 0.02");
		// Checks how far basket 1 moves in one frame, to 4 decimal places.
		Assert.Equal (0.011, Math.Abs (basket.position.y - y), 4);
	}

	[Fact]
	public void CoinSavedAndReadBack () {
		Play ("Coin", "Coin");
		Saw ("sound: coin\nCoin: score 0 coins 2 saved 2");
		Assert.True (Find ("coin").activeSelf && Find ("coin").transform.position.x != 0);
		// A fresh GameManager's Awake reads the saved points back from its file.
		Assert.Equal (2, new GameObject ().AddComponent<GameManager> ().points);
	}

	[Fact]
	public void Skin () {
		PlayerPrefs.SetInt ("selectedSkin", 1);
		// The skin is saved before rebuilding so that the new Awake reads 1.
		StartScene ();
		Assert.Equal ("coin 1", Find ("coin").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("coin 1", Find ("game menu").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		GameManager.instance.selectedSkin = 0;
		Play ("wait 0.02");
		Saw ("skin ball 0");
	}

	[Fact]
	public void TimerRunsOutAndShrinksNotUnderFour () {
		Animation warning = Timer.instance.GetComponent<Animation> ();
		Play ("wait 1");
		Saw ("time 1.00");
		Basket ();
		Play ("wait 3");
		Assert.True (warning.enabled);
		Basket ();
		Assert.False (warning.enabled);
		GameManager.instance.currentScore = 10;
		Play ("wait 4.1");
		// With score 10, the test expects the timer's amount to stop at 4 and the game to end.
		Assert.Equal (4, Timer.instance.timeAmt);
		Saw ("sound: death");
		Assert.False (Find ("game menu").activeSelf);
		Assert.True (Find ("game over").activeSelf);
	}
}
