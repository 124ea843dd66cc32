using UnityEngine;

public class DialogPause : MonoBehaviour {
	/// <summary>
	/// The resume button.
	/// </summary>
	public void onResume() {
		Time.timeScale = 1;
		Game.instance.GetComponent<AudioListener>().enabled = true;
		Destroy(gameObject);
	}
}
