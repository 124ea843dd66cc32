/*
 * Runs one battle tank. init links the TankController, loads the shared effect and sound assets
 * once, picks an engine sound by mass and hides the HP bar until activate is called. Each Update
 * pins the tank to the X = 0 lane with yaw yRot. If the tank is active, it either aims at target
 * and fires while in range, or, when nextTank is set, follows that tank at a 15-unit gap.
 * BattleController supplies target and nextTank, and onDeath takes the tank out of its lists so
 * the rest are retargeted.
 */
using UnityEngine;

public class BaseTank : MonoBehaviour {

	public BattleTank battleTank;
	public GameObject hpBar;
	public GUIHPBar guiHPBar;
	protected float nextFire = 0;
	protected TankController tankController;
	static public Object DEATH;
	static public Object SCAL;
	static public Object MCAL;
	static public Object BCAL;
	static public Object CONTACT;
	static public AudioClip ARMORHIT;
	static public AudioClip RICOCHET;

	static public AudioClip HEAVY_ENGINE;
	static public AudioClip LIGHT_ENGINE;
	static public AudioClip MEDIUM_ENGINE;

	static public AudioClip DEATH_AUDIO;
	static public AudioClip SCAL_AUDIO;
	static public AudioClip MCAL_AUDIO;
	static public AudioClip BCAL_AUDIO;
	static public AudioClip BOX;

	private GameObject shell;
	private Rigidbody rigidB;
	protected float range;
	public float yRot;
	private AudioSource audioSource;
	public AudioSource moveAudioSource;
	private float pitchV;
	public Transform target;
	public Transform nextTank;
	/// <summary>
	/// Until activate is called, Update only drives forward at 0.7.
	/// </summary>
	public bool isActive = false;
	/// <summary>
	/// Set by BattleController.deactivateEngines; while true, Update does nothing.
	/// </summary>
	public bool isDeactivated = false;

	/// <summary>
	/// BattleController assigns battleTank right after AddComponent and before Start runs, so in
	/// that flow init happens here.
	/// </summary>
	private void Start() {
		if(battleTank != null) {
			init(battleTank);
		}
	}

	public void init(BattleTank pbattleTank) {
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = false;

		moveAudioSource = gameObject.AddComponent<AudioSource>();
		moveAudioSource.volume = 0.3f;

		rigidB = GetComponent<Rigidbody>();
		battleTank = pbattleTank;
		shell = Resources.Load<GameObject>("Tanks/shell/Shell");
		tankController = GetComponent<TankController>();
		tankController.baseTank = this;
		tankController.shellSize = battleTank.infoTank.caliber;
		hpBar = Instantiate(Resources.Load<GameObject>("UI/Prefabs/HPBar"));
		hpBar.transform.SetParent(GameObject.Find("HUD").transform);
		hpBar.transform.localScale = new Vector3(1, 1, 1);
		guiHPBar = hpBar.GetComponent<GUIHPBar>();
		if(battleTank.team != 1)
			guiHPBar.setColor("c00202");
		// Stays hidden until activate, which BattleController calls when the tank joins its side's
		// list.
		guiHPBar.gameObject.SetActive(false);
		guiHPBar.init(battleTank, tankController.top);
		// Every shared prefab and clip loads together on the first init, keyed on SCAL being null;
		// later tanks reuse them.
		if(SCAL == null) {
			SCAL = Resources.Load<GameObject>("Prefabs/Battle/SCAL");
			MCAL = Resources.Load<GameObject>("Prefabs/Battle/MCAL");
			BCAL = Resources.Load<GameObject>("Prefabs/Battle/BCAL");
			CONTACT = Resources.Load<GameObject>("Prefabs/Battle/CONTACT");
			DEATH = Resources.Load<GameObject>("Prefabs/Battle/DeathExplosion");
			ARMORHIT = Resources.Load<AudioClip>("Sounds/armorhit");
			RICOCHET = Resources.Load<AudioClip>("Sounds/ricochet");
			HEAVY_ENGINE = Resources.Load<AudioClip>("Sounds/engine/heavy_tank");
			LIGHT_ENGINE = Resources.Load<AudioClip>("Sounds/engine/light_tank");
			MEDIUM_ENGINE = Resources.Load<AudioClip>("Sounds/engine/medium_tank");
			DEATH_AUDIO = Resources.Load<AudioClip>("Sounds/death");
			SCAL_AUDIO = Resources.Load<AudioClip>("Sounds/scal");
			MCAL_AUDIO = Resources.Load<AudioClip>("Sounds/mcal");
			BCAL_AUDIO = Resources.Load<AudioClip>("Sounds/bcal");
			BOX = Resources.Load<AudioClip>("Sounds/box");

		}
		moveAudioSource.loop = true;
		// Engine clip is chosen by rigidbody mass: below 15000 is light, below 40000 is medium,
		// anything else is heavy. E.g. mass 30000 plays the medium engine.
		if(rigidB.mass < 15000) {
			moveAudioSource.clip = LIGHT_ENGINE;
			if(Game.isSound)
				moveAudioSource.Play();
		} else if(rigidB.mass < 40000) {
			moveAudioSource.clip = MEDIUM_ENGINE;
			if(Game.isSound)
				moveAudioSource.Play();
		} else {
			moveAudioSource.clip = HEAVY_ENGINE;
			if(Game.isSound)
				moveAudioSource.Play();
		}
		range = getRange(battleTank.infoTank.type);
	}

	public void activate() {
		isActive = true;
		guiHPBar.gameObject.SetActive(true);
	}

	public void fire() {
		if(nextFire < Time.time) {
			nextFire = Time.time + 60 / battleTank.rof;
			if(battleTank.infoTank.caliber < 80)
				audioSource.clip = SCAL_AUDIO;
			else if(battleTank.infoTank.caliber < 105)
				audioSource.clip = MCAL_AUDIO;
			else
				audioSource.clip = BCAL_AUDIO;
			if(Game.isSound)
				audioSource.Play();
			GameObject go = Instantiate(shell, tankController.gunPoint.position, tankController.gunPoint.rotation);
			go.transform.localScale = new Vector3(battleTank.infoTank.caliber, battleTank.infoTank.caliber, battleTank.infoTank.caliber);
			go.GetComponent<Shell>().battleTank = battleTank;
			// Negative power pushes the shell along the gun's -up axis, the same axis Update aims
			// with; type 3 fires at the weaker -350.
			float power = -900;
			if(battleTank.infoTank.type == 3)
				power = -350;
			Vector3 force = tankController.gun.transform.up * power * Mathf.Cos(transform.rotation.y / 180 * Mathf.PI);
			go.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
			// Recoil is an impulse on the tank along the gun's up axis, scaled by twice the tank's
			// own mass.
			force = tankController.gun.transform.up * rigidB.mass * 2;
			rigidB.AddForce(force, ForceMode.Impulse);
			if(battleTank.infoTank.caliber > 105) {
				GameObject effect = Instantiate(BCAL) as GameObject;
				effect.transform.position = tankController.gunPoint.position;
			} else if(battleTank.infoTank.caliber > 80) {
				GameObject effect = Instantiate(MCAL) as GameObject;
				effect.transform.position = tankController.gunPoint.position;
			} else {
				GameObject effect = Instantiate(SCAL) as GameObject;
				effect.transform.position = tankController.gunPoint.position;
			}
		}
	}

	public void onDeath() {
		// Taking the tank out of its side's list makes updateTargets reassign targets and
		// followers among the remaining tanks.
		GameObject.Find("Canvas").GetComponent<BattleController>().removeTank(gameObject);
		moveAudioSource.Stop();
		audioSource.clip = DEATH_AUDIO;
		if(Game.isSound)
			audioSource.Play();
		Destroy(hpBar);
		foreach(Collider col in transform.GetComponents<Collider>()) {
			col.enabled = false;
		}
		tankController.applyDeathMaterial(true);
		Object death = Instantiate(DEATH);
		(death as GameObject).transform.position = transform.FindChild("body").GetComponent<MeshRenderer>().bounds.center;
	}

	public void Update() {
		if(!isDeactivated) {
			// Engine pitch starts at 0.5 at rest and rises by 0.5 per 6 units/s of speed, capped
			// at 1.2. E.g. speed 6 gives 1.0, and any speed from 8.4 up gives 1.2.
			pitchV = 0.5f + (rigidB.velocity.magnitude / 6) * 0.5f;
			if(pitchV > 1.2f)
				pitchV = 1.2f;
			if(!battleTank.isDead) {
				// Living tanks are held on the X = 0 lane with fixed yaw yRot and no roll, so all
				// their movement stays in the Y-Z plane.
				Vector3 pos = transform.position;
				pos.x = 0;
				transform.position = pos;
				Vector3 vector = transform.eulerAngles;
				vector.y = yRot;
				vector.z = 0;
				transform.eulerAngles = vector;
			}
			if(moveAudioSource != null && !battleTank.isDead)
				moveAudioSource.pitch = pitchV;
			if(isActive) {
				// Only the leading tank, the one with no nextTank, aims at a point 0.2 above the
				// target's collider centre and fights; the others queue behind it.
				if(!battleTank.isDead && target != null && nextTank == null) {
					Vector3 gVector = target.GetComponent<BoxCollider>().bounds.center;
					gVector.y += 0.2f;
					gVector = gVector - tankController.gun.transform.position;
					float angle = Vector3.Angle(-tankController.gun.transform.up, gVector);
					Vector3 cross = Vector3.Cross(-tankController.gun.transform.up, gVector);
					// The sign flips by team because enemies face the opposite way (yRot 180), so
					// the same cross.x sign calls for the opposite gun turn for them.
					if((battleTank.team != 1 && cross.x <= 0) || (battleTank.team == 1 && cross.x >= 0)) {
						angle = -angle;
					}
					// A dead zone of half a degree either side stops the gun from hunting back and
					// forth around the aim point.
					if(angle > 0.5f)
						tankController.moveGun(1);
					else if(angle < -0.5f)
						tankController.moveGun(-1);
					else
						tankController.moveGun(0);
					// Squared Y-Z distance is compared with range squared, e.g. a type 1 tank
					// stops and fires once within 30.
					float dist = Mathf.Pow(gVector.y, 2) + Mathf.Pow(gVector.z, 2);
					if(dist <= Mathf.Pow(range, 2)) {
						if(nextFire < Time.time) {
							fire();
						}
						tankController.move(0);
					} else
						tankController.move(1f);
				} else if(!battleTank.isDead && nextTank != null) {
					Vector3 gVector = nextTank.position - tankController.gun.transform.position;
					float dist = Mathf.Pow(gVector.y, 2) + Mathf.Pow(gVector.z, 2);
					// Followers stop within 15 units of the tank ahead and advance otherwise.
					if(dist <= Mathf.Pow(15, 2))
						tankController.move(0);
					else
						tankController.move(1f);
				} else {
					tankController.moveGun(0);
					tankController.move(0);
				}
			} else
				tankController.move(0.7f);
		}
	}

	void OnTriggerEnter(Collider other) {
	}

	void OnCollisionEnter(Collision col) {
	}

	/// <summary>
	/// Engagement distance by type: 1 gives 30, 2 gives 38, 3 gives 70, and any other type gives 0.
	/// </summary>
	static public float getRange(int type) {
		switch(type) {
			case 1: return 30;
			case 2: return 38;
			case 3: return 70;
		}
		return 0;
	}
}
