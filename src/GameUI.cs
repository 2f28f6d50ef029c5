/*
 * GameOver hides the HUD's object and shows the game over screen; the first instance becomes the
 * static instance.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	public static GameUI instance;
	public GameMenuUI gameMenuUI;
	public GameObject gameOverScreen;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}

	public void GameOver()
	{
		gameMenuUI.gameObject.SetActive (false);
		gameOverScreen.SetActive (true);
	}
}
