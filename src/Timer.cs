/*
 * Counts down a time budget each frame once play has started, and ends the game when the budget
 * runs out. Baskets call ResetTimer to refill it. Each time the score reaches the next
 * scoreMilestone, the budget shrinks by timeReducer, with a floor of 4 seconds, and the fill image
 * shows the remaining fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	public static Timer instance;
	public Image fillImg;
	public float timeAmt = 5;
	public int scoreMilestone = 10;
	private int scoreToOvercome;
	public float timeReducer = 0.25f;

	private AudioSource audioS;
	private float time;
	private Animation anim;
	[HideInInspector]
	public managerVars vars;

    void OnEnable()
    {
        vars = Resources.Load<managerVars>("managerVarsContainer");
    }
	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}
	// Use this for initialization
	void Start () {
		this.audioS = GetComponent<AudioSource> ();
		this.anim = GetComponent<Animation> ();
		this.scoreToOvercome = scoreMilestone;
		ResetTimer ();

	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.instance.gameStarted && !GameManager.instance.gameOver) {
			ReduceTime ();
			if (time <= 0) {
				GameManager.instance.gameOver = true;
				this.audioS.PlayOneShot (vars.deathSound);
				GameUI.instance.GameOver ();
			}
			ChangeColor ();
			if (time >= 0) {
				time -= Time.deltaTime;
				// The fill is the remaining fraction of the current budget. With 2 seconds left
				// out of 4, it is 0.5.
				fillImg.fillAmount = time / timeAmt;
			}

		}
	}

	void ChangeColor()
	{
		// Between 0.5 and 0.75 neither branch runs, so the animation keeps its previous state.
		if (fillImg.fillAmount > 0.75f) {
			anim.enabled = false;
		} else if (fillImg.fillAmount < 0.5f) {
			anim.enabled = true;
		}
	}

	public void ResetTimer()
	{
		time = timeAmt;

	}

	void ReduceTime()
	{
		if (GameManager.instance.currentScore >= scoreToOvercome) {
			scoreToOvercome += scoreMilestone;
			// With the defaults, 5 minus 25% gives 3.75, which is clamped to 4, and later
			// reductions also clamp back to 4.
			timeAmt -= timeAmt * timeReducer;
			if (timeAmt < 4) {
				timeAmt = 4;
			}
			time = timeAmt;
		}
	}
}
