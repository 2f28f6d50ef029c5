/*
 * Holds the HUD's coin and score texts, which Program prints.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenuUI : MonoBehaviour {
	public Text coinText, scoreText;
}
