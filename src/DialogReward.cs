using UnityEngine;
using UnityEngine.UI;

public class DialogReward : MonoBehaviour {
	public Text priceT;
}
