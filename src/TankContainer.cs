/*
 * Shows one tank model. setTank destroys the previous instance, loads a prefab from a path built
 * from the tank's campaign, type and name, and parents it in a fixed pose.
 */
using UnityEngine;

public class TankContainer : MonoBehaviour {
	private GameObject tankGO;
	private Tank tank;

	void Start() {

	}

	public void setTank(Tank tank) {
		if (this.tankGO != null) {
			Destroy(this.tankGO);
		}
		this.tank = tank;
		string path = "Tanks/" + Game.getCampName(tank.infoTank.campaign) + "/";
		switch (tank.infoTank.type) {
			case 1: path += "TANK/"; break;
			case 2: path += "AT-SPG/"; break;
			case 3: path += "SPG/"; break;
		}
		path = path + tank.infoTank.name + "/" + tank.infoTank.name;
		GameObject tankGO = Resources.Load<GameObject>(path);
		// If no prefab loads, the container stays empty, since the old model is already destroyed.
		if (tankGO != null) {
			transform.localRotation = Quaternion.Euler(new Vector3(0, -145, 0));
			this.tankGO = Instantiate(tankGO);
			this.tankGO.transform.parent = transform;
			this.tankGO.transform.localPosition = new Vector3(0, 0.5f, 0);
			this.tankGO.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
	}
}
