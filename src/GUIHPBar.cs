using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HP bar of a tank or a base, kept over its top point on the screen.
/// </summary>
public class GUIHPBar : MonoBehaviour {
	public Image fillImage;
	public Text damageT;
	private Destroyable destroyable;
	private Transform top;

	public void init(Destroyable destroyable, Transform top) {
		this.destroyable = destroyable;
		this.top = top;
		updateFill();
	}

	void Update() {
		transform.position = Camera.main.WorldToScreenPoint(top.position);
		updateFill();
	}

	public void setSize(Vector2 size) {
		GetComponent<RectTransform>().sizeDelta = size;
	}

	public void setColor(string hex) {
		fillImage.color = Game.HexToColor(hex);
	}

	public void hitDamage(int damage) {
		updateFill();
		damageT.text = "-" + damage;
	}

	private void updateFill() {
		fillImage.fillAmount = (float)destroyable.hp / destroyable.maxHp;
	}
}
