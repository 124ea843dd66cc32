/*
 * Drives one tank button in the battle bar. init fills it from a Tank, and setEnable switches
 * between the locked and unlocked looks. Each frame, Update compares the BattleController's
 * perfomance with the tank's cost to shade the overlay and to turn the button on or off. After any
 * click every widget shares one cooldown of about 1.4 seconds, because the sleep flag and its
 * counter are static.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBattleTankWidget : MonoBehaviour {
	public Sprite greenS;
	public Sprite grayS;
	public Image tankImage;
	public Text levelT;
	public Text nameT;
	public Text costT;
	public Tank tank;
	public GameObject lockObj;
	public GameObject starGO;
	public Image starFillImage;
	public Image overLayImage;
	private BattleController bc;
	private bool isEnable;
	/// <summary>
	/// Marks that the widget last showed the unaffordable state, so each state's colour and button
	/// changes run once per switch rather than every frame.
	/// </summary>
	private bool isChange;
	private bool isOpenToClick;
	private static bool isSleep;

	private static float counter = 2f;
	/// <summary>
	/// The frame whose time the counter holds, so it advances once a frame however many widgets update.
	/// </summary>
	private static int counterFrame;

	// Use this for initialization
	public void init(Tank pTank) {
		bc = GameObject.Find("Canvas").GetComponent<BattleController>();
		tank = pTank;
		setEnable(true);

		string path = "UI/TanksIcons/" + Game.getCampName(tank.infoTank.campaign) + "/" + tank.infoTank.name;
		tankImage.sprite = Resources.Load<Sprite>(path);
		levelT.text = Game.getRomeLevel(tank.infoTank.level);
		nameT.text = Localization.instance.Get(tank.infoTank.name);
		costT.text = tank.infoTank.perCost.ToString();
		setEnable(tank.isOpen == 1 ? true : false);
		GetComponent<Button>().interactable = false;
	}

	public void setEnable(bool state) {
		isEnable = state;
		lockObj.SetActive(!state);
		starGO.SetActive(state);
		if (state) {
			GetComponent<Image>().sprite = greenS;
			starFillImage.fillAmount = tank.grade / 3f;
		} else {
			GetComponent<Image>().sprite = grayS;
			costT.enabled = false;
			overLayImage.fillAmount = 1f;
		}
	}

	public void onClick() {
		if (!isSleep) {
			isSleep = true;
			counter = 0f;
			ClickSound.play();
			BattleController bc = GameObject.Find("Canvas").GetComponent<BattleController>();
			// A tank is created when isBlockCreateTanks[0] is false or the player has no tanks
			// yet.
			if (!bc.isBlockCreateTanks[0] || bc.playerTanks.Count == 0) {
				bc.createTank(tank, 1);
			}
		}
	}

	void Update() {
		if (isEnable) {
			if (bc.perfomance >= tank.infoTank.perCost) {
				if (isChange) {
					isChange = false;
					costT.color = Color.white;
					overLayImage.fillAmount = 0f;
					isOpenToClick = true;
					GetComponent<Button>().interactable = true;
				}
			} else {
				// The overlay fill is the missing share of the cost: perfomance 30 against a cost
				// of 120 gives 0.75.
				overLayImage.fillAmount = 1f - bc.perfomance / tank.infoTank.perCost;
				if (!isChange) {
					costT.color = Color.red;
					isChange = true;
					isOpenToClick = false;
					GetComponent<Button>().interactable = false;
				}
			}
			// While sleeping, isChange is forced true so the affordable branch reruns every frame,
			// and the overlay is held full; the first enabled widget to update after counter
			// reaches 1.4 clears the shared flag for all.
			if (counter < 1.4f && isSleep) {
				if (counterFrame != Time.frameCount) {
					counterFrame = Time.frameCount;
					counter += Time.deltaTime;
				}
				if (bc.perfomance >= tank.infoTank.perCost) {
					overLayImage.fillAmount = 1f;
				}
				isChange = true;
			} else {
				isSleep = false;
			}
		}
	}
}
