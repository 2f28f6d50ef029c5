/*
 * Shared game state lives on the first instance. Every Awake, even on later instances, reloads
 * points and selectedSkin from PlayerPrefs, and Save writes them back.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager instance;
	public int selectedSkin, points, currentPoints, currentScore;
	public bool gameStarted, gameOver, gamePaused;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		points = PlayerPrefs.GetInt ("points");
		selectedSkin = PlayerPrefs.GetInt ("selectedSkin");
	}

	public void Save()
	{
		PlayerPrefs.SetInt ("points", points);
		PlayerPrefs.SetInt ("selectedSkin", selectedSkin);
	}
}
