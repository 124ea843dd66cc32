using UnityEngine;

public class ClickSound {
	private static AudioSource audioSource;

	/// <summary>
	/// Plays the click on the Game object when sound is on.
	/// </summary>
	public static void play() {
		if (!Game.isSound) {
			return;
		}
		if (audioSource == null) {
			audioSource = Game.instance.gameObject.AddComponent<AudioSource>();
			audioSource.clip = Resources.Load<AudioClip>("Sounds/click");
		}
		audioSource.Play();
	}
}
