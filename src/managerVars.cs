/*
 * An asset holding four clips: the jump, coin, basket and death sounds.
 */
using UnityEngine;

public class managerVars : ScriptableObject {
	public AudioClip jumpSound, coinSound, basketSound, deathSound;
}
