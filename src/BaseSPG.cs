/*
 * Drives the artillery piece beside the player's base. Each frame it yaws toward the target that
 * BattleController sets, raises the gun according to distance, and fires ShellSPG shells once the
 * target is in range and the cooldown has passed. init must run after the component is added so
 * that tankController and the shell prefab exist; while target is null, Update does nothing.
 */
using UnityEngine;

public class BaseSPG: MonoBehaviour {

	public Transform target;
	public InfoTank infoTank;
	private static float rotateSpeed = 4;
	private static float rotateGunSpeed = 10;
	protected float nextFire = 0;
	private TankController tankController;
	private AudioSource audioSource;
	private GameObject shell;
	private float oldR;
	private float oldGR;

	private void Start() {
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = false;
	}

	public void init(InfoTank infoTank) {
		this.infoTank = infoTank;
		tankController = GetComponent<TankController>();
		shell = Resources.Load<GameObject>("Tanks/shell/ShellSPG");
	}

	void Update() {
		if(target) {
			Vector3 targetPos = target.position - transform.position;
			targetPos.y = 0;
			Quaternion q1 = Quaternion.LookRotation(targetPos);
			oldR = transform.localEulerAngles.y;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, q1, Time.deltaTime * rotateSpeed);
			oldGR = tankController.gun.localEulerAngles.x;
			float distance = Vector3.Distance(target.position, tankController.gun.position);
			// Elevation grows by 0.35 degrees per unit of distance, is clamped to 0..35, then
			// becomes a local X angle of -90 minus that value. E.g. distance 50 gives 13, so the
			// gun turns toward -103; distance 10 gives -1, clamped to 0, so -90.
			float gunRot = 0.35f * distance - 4.5f;
			if(gunRot < 0)
				gunRot = 0;
			else if(gunRot > 35f)
				gunRot = 35f;
			gunRot *= -1;
			gunRot += -90;
			Quaternion q2 = Quaternion.Euler(new Vector3(gunRot, 0, 0));
			tankController.gun.localRotation = Quaternion.RotateTowards(tankController.gun.localRotation, q2, Time.deltaTime * rotateGunSpeed);
			Vector3 gVector = target.GetComponent<BoxCollider>().bounds.center - tankController.gun.transform.position;
			// Only Y and Z count, because tanks are held on X = 0; a shot needs this squared
			// distance to be within 120 squared (14400).
			float dist = Mathf.Pow(gVector.y, 2) + Mathf.Pow(gVector.z, 2);
			if(dist <= Mathf.Pow(120, 2) && nextFire < Time.time) {
				fire();
			}
		}
	}

	public void fire() {
		// The next shot is allowed 60 / rof seconds later, e.g. rof 6 gives 10 s.
		nextFire = Time.time + 60 / infoTank.rof;
		if(infoTank.caliber < 80)
			audioSource.clip = BaseTank.SCAL_AUDIO;
		else if(infoTank.caliber < 105)
			audioSource.clip = BaseTank.MCAL_AUDIO;
		else
			audioSource.clip = BaseTank.BCAL_AUDIO;
		if(Game.isSound)
			audioSource.Play();
		GameObject go = Instantiate(shell, tankController.gunPoint.position, tankController.gunPoint.rotation);
		go.transform.localScale = new Vector3(infoTank.caliber, infoTank.caliber, infoTank.caliber);
		go.GetComponent<ShellSPG>().target = target;
		go.GetComponent<ShellSPG>().infoTank = infoTank;

		if(infoTank.caliber > 105) {
			GameObject effect = Instantiate(BaseTank.BCAL) as GameObject;
			effect.transform.position = tankController.gunPoint.position;
		} else if(infoTank.caliber > 80) {
			GameObject effect = Instantiate(BaseTank.MCAL) as GameObject;
			effect.transform.position = tankController.gunPoint.position;
		} else {
			GameObject effect = Instantiate(BaseTank.SCAL) as GameObject;
			effect.transform.position = tankController.gunPoint.position;
		}
	}

}
