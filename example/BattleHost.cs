using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The physics' part of a battle, which Unity's physics and animations would do: tanks roll as
/// their controllers drive them, the base activators tell who enters and leaves them, fired shells
/// reach their targets, and a plane's animation shoots and ends.
/// </summary>
public static class BattleHost {
	public const float tankSpeed = 6f;
	public const float planeShootTime = 1f;
	public const float planeEndTime = 2f;
	private static FieldInfo accelerate = typeof(TankController).GetField("accelerate", BindingFlags.Instance | BindingFlags.NonPublic);
	private static HashSet<BaseTank> inActivator = new HashSet<BaseTank>();
	private static HashSet<Object> seen = new HashSet<Object>();
	private static Dictionary<PlaneController, float> planes = new Dictionary<PlaneController, float>();

	public static void reset() {
		inActivator.Clear();
		seen.Clear();
		planes.Clear();
	}

	/// <summary>
	/// One frame of the engine, with what physics and animation report in it.
	/// </summary>
	public static void frame() {
		Engine.RunFrame(physics);
	}

	private static void physics() {
		GameObject canvas = GameObject.Find("Canvas");
		BattleController bc = canvas == null ? null : canvas.GetComponent<BattleController>();
		if (bc == null || bc.map == null) {
			return;
		}
		foreach (BaseTank tank in Object.FindObjectsOfType<BaseTank>()) {
			drive(tank);
			Collider zone = (tank.battleTank.team == 1 ? bc.playerBase : bc.enemyBase).transform.FindChild("activator").GetComponent<Collider>();
			bool inside = zone.bounds.Contains(tank.transform.position);
			if (inside && seen.Add(tank)) {
				inActivator.Add(tank);
				zone.gameObject.SendMessage("OnTriggerEnter", tank.GetComponent<Collider>());
			} else if (!inside && inActivator.Remove(tank)) {
				zone.gameObject.SendMessage("OnTriggerExit", tank.GetComponent<Collider>());
			}
		}
		foreach (Shell shell in Object.FindObjectsOfType<Shell>()) {
			if (seen.Add(shell)) {
				hit(shell.gameObject, shooterTarget(shell.battleTank), bc);
			}
		}
		foreach (ShellSPG shell in Object.FindObjectsOfType<ShellSPG>()) {
			if (seen.Contains(shell)) {
				continue;
			}
			if (shell.target == null) {
				seen.Add(shell);
				hit(shell.gameObject, null, bc);
			} else if (Vector3.Distance(shell.transform.position, shell.target.GetComponent<BoxCollider>().bounds.center) < 2f) {
				seen.Add(shell);
				hit(shell.gameObject, shell.target, bc);
			}
		}
		foreach (PlaneController plane in Object.FindObjectsOfType<PlaneController>()) {
			if (!planes.ContainsKey(plane)) {
				planes[plane] = Time.time;
			}
			float age = Time.time - planes[plane];
			if (age >= planeShootTime && seen.Add(plane)) {
				plane.gameObject.SendMessage("onShoot");
			} else if (age >= planeEndTime) {
				plane.gameObject.SendMessage("onEnd");
			}
		}
	}

	/// <summary>
	/// Rolls a living tank along its heading as its controller drives it.
	/// </summary>
	private static void drive(BaseTank tank) {
		if (tank.isDeactivated || tank.battleTank.isDead) {
			return;
		}
		float drive = (float)accelerate.GetValue(tank.GetComponent<TankController>());
		tank.transform.position += tank.transform.forward * drive * tankSpeed * Time.deltaTime;
	}

	private static Transform shooterTarget(BattleTank battleTank) {
		foreach (BaseTank tank in Object.FindObjectsOfType<BaseTank>()) {
			if (tank.battleTank == battleTank) {
				return tank.target;
			}
		}
		return null;
	}

	/// <summary>
	/// A shell meets what it was fired at: a base's trigger, a tank's hull, or the ground.
	/// </summary>
	public static void hit(GameObject shell, Transform target, BattleController bc) {
		ShellSPG shellSPG = shell.GetComponent<ShellSPG>();
		string from = shellSPG == null ? "A tank's shell" : (shellSPG.isPlane ? "The plane's bomb" : "An artillery shell");
		Base hitBase = target == null ? null : target.GetComponent<Base>();
		string to = target == null ? "the ground" : target.name;
		if (hitBase != null) {
			to = hitBase.team == 1 ? "the player's base" : "the enemy base";
		}
		Debug.Log(from + " hits " + to);
		if (hitBase != null) {
			shell.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
		} else {
			shell.SendMessage("OnCollisionEnter", new Collision(target != null ? target.gameObject : bc.map.gameObject));
		}
	}
}
