using UnityEngine;

public class DialogStart : MonoBehaviour {
	/// <summary>
	/// The start button: the round timer runs from now on.
	/// </summary>
	public void onStart() {
		GameObject.Find("Canvas").GetComponent<BattleController>().isActive = true;
		Destroy(gameObject);
	}
}
