/*
 * Drives the ball. A click queues a jump, which FixedUpdate applies as a fixed velocity. Passing
 * the First trigger and then the Second trigger while falling counts as a basket. Each basket
 * flips the horizontal direction and refills the Timer, and half a second later it asks
 * BasketHolder for the next basket and adds points according to the current mode. Baskets that
 * never touch a BasketEdge step the mode from normal to smoke to fire, while touching an edge
 * resets it. Coins add points, update the UI, save and request a new coin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

enum Mode
{
    normal,
    smoke,
    fire,
}

public class PlayerController : MonoBehaviour {
	private PlayerController instance;
	private Rigidbody2D myBody;
	private SpriteRenderer mySprite;
	private AudioSource audioS;
	/// <summary>
	/// doJump carries a click from Update to the next FixedUpdate, and while it is pending further
	/// clicks are ignored. collided records whether a BasketEdge was touched since the last basket.
	/// </summary>
	private bool doJump, collided;
	private bool moveRight = true;
	[SerializeField]
	private Mode mode;
	[SerializeField]
	private float jumpForce = 5f;
	[SerializeField]
	private float xForce = 1f;

	[SerializeField]
	private ParticleSystem smokeEffect, fireEffect;

	[SerializeField]
	private Color normal1, normal2, fire1, fire2;
	[SerializeField]
	private SpriteRenderer childSprite;
	/// <summary>
	/// These are set in order, First then Second, and only while falling. CheckScore clears them
	/// once both are set.
	/// </summary>
	private bool trigger1, trigger2;
	[HideInInspector]
	public managerVars vars;

	private bool ballRotate = true;

    public Sprite[] playerBalls;

    public bool MoveRight
	{
		set{ 
			this.moveRight = value;
		}
	}

    void OnEnable()
    {
        vars=Resources.Load<managerVars>("managerVarsContainer");
    }
	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}	
	}

	// Use this for initialization
	void Start () {
		this.mySprite = GetComponent<SpriteRenderer> ();
		this.myBody = GetComponent<Rigidbody2D> ();
        DecidePlayerSkin();
        audioS = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		Teleport ();
		ChangeLookDir ();
		CheckScore ();
        GetComponent<SpriteRenderer>().sprite = playerBalls[GameManager.instance.selectedSkin];

        if (Input.GetMouseButtonDown (0) && !doJump && !GameManager.instance.gamePaused) {
			audioS.PlayOneShot (vars.jumpSound);
			doJump = true;
		}
		if (ballRotate) {
			if (moveRight) {
				// Spins at 100 degrees per second for each unit of speed, clockwise when moving
				// right. At a speed of 3, that is 300 degrees per second.
				transform.Rotate (new Vector3 (0, 0, -myBody.velocity.magnitude) * Time.deltaTime * 100);
			} else {
				transform.Rotate (new Vector3 (0, 0, myBody.velocity.magnitude) * Time.deltaTime * 100);
			}
		} 
	}

	void FixedUpdate()
	{
		if (!ballRotate) {
			// Rotation is frozen while touching anything, because the collision callbacks toggle
			// ballRotate.
			GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeRotation;
		} else {
			GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;	
		}
		if (doJump) {
			Jump ();
		}
	}

	void Jump()
	{
		// This replaces the whole velocity rather than adding to it, so every jump is identical.
		// The sign of xForce, which flips on each basket, sets the direction.
		myBody.velocity = new Vector2 (xForce, jumpForce);
		doJump = false;
	}


	void Teleport()
	{
		if (transform.position.x > 3.5f) {
			// The ball wraps to just inside the opposite edge (3.35 rather than 3.5), so it
			// doesn't immediately wrap back.
			transform.position = new Vector2 (-3.35f, transform.position.y);
		} else if (transform.position.x < -3.5f) {
			transform.position = new Vector2 (3.35f, transform.position.y);
		}
	}

	void ChangeLookDir()
	{
		if (moveRight && !mySprite.flipX) {
			mySprite.flipX = true;
		} else if (!moveRight && mySprite.flipX) {
			mySprite.flipX = false;
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		ballRotate = false;



		if (collision.gameObject.CompareTag ("BasketEdge")) {
			collided = true;
		}
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		this.ballRotate = true;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// trigger1 is set only when neither flag is set, and trigger2 only after trigger1. Going
		// up through the hoop doesn't count.
		if (other.CompareTag ("First") && !trigger1 && !trigger2) {
			if (myBody.velocity.y < 0) {
				trigger1 = true;
			}

		}
		if (other.CompareTag ("Second") && !trigger2 && trigger1) {
			if (myBody.velocity.y < 0) {
				trigger2 = true;
			}

		}
		if (other.CompareTag ("Coin")) {
			audioS.PlayOneShot (vars.coinSound);
			GameManager.instance.currentPoints++;
			GameUI.instance.gameMenuUI.coinText.text = "" + GameManager.instance.currentPoints;
			GameManager.instance.points++;
			GameManager.instance.Save ();
			// SpawnCoin asks CoinSpawner to place another coin, and the collected coin is
			// deactivated rather than destroyed.
			CoinSpawner.instance.SpawnCoin = true;
			other.gameObject.SetActive (false); 
		}
	}

	void CheckScore()
	{
		if (trigger1 && trigger2) {
			trigger1 = trigger2 = false;

			if (!GameManager.instance.gameStarted) {
				GameManager.instance.gameStarted = true;
			}
			audioS.PlayOneShot (vars.basketSound);
			Timer.instance.ResetTimer ();
			// The coroutine reads mode after its delay, so the mode change below already applies
			// to this basket. From normal, a clean basket becomes smoke and scores 2.
			StartCoroutine (Selectbasket ());
			moveRight = !moveRight;
			xForce = -xForce;
			if (!collided) {
				SelectMode ();
				PlayerMode ();
			}

			if (collided) {
				mode = Mode.normal;
				smokeEffect.gameObject.SetActive (false);
				fireEffect.gameObject.SetActive (false);
				mySprite.color = normal1;
			}
			collided = false;
		}
	}

	IEnumerator Selectbasket()
	{
		yield return new WaitForSeconds (0.5f);
		BasketHolder.instance.SelectBasket ();
		int lastScore = GameManager.instance.currentScore;

		// Normal adds 1, smoke adds 2 and fire adds 4.
		if (mode == Mode.normal) {
			GameManager.instance.currentScore++;
		} else if (mode == Mode.smoke) {
			GameManager.instance.currentScore += 2;
		} else if (mode == Mode.fire) {
			GameManager.instance.currentScore += 4;
		}
		GameUI.instance.gameMenuUI.scoreText.text = "" + GameManager.instance.currentScore;
		// Integer division detects crossing a multiple of 15. For example, going from 14 to 16
		// gives 16/15 = 1, which is greater than 14/15 = 0, so the speed rises.
		if (GameManager.instance.currentScore / 15 > lastScore / 15) {
			BasketHolder.speed += 0.001f;
		}
	}

	void SelectMode()
	{
		// Fire has no branch here, so it persists across further clean baskets until an edge hit.
		if (mode == Mode.normal) {
			mode = Mode.smoke;
		} else if (mode == Mode.smoke) {
			mode = Mode.fire;
		}
	}

	void PlayerMode()
	{
		switch (mode) {
		case Mode.normal:
			smokeEffect.gameObject.SetActive (false);
			fireEffect.gameObject.SetActive (false);
			break;
		case Mode.smoke:
			smokeEffect.gameObject.SetActive (true);
			break;
		case Mode.fire:
			smokeEffect.gameObject.SetActive (false);
			fireEffect.gameObject.SetActive (true);
            mySprite.color = fire1;
			break;
		}
	}

    void DecidePlayerSkin()
    {
        mySprite.sprite = playerBalls[GameManager.instance.selectedSkin];
    }
}
