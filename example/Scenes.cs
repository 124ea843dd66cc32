using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that the Unity editor holds: the two scenes and every prefab the scripts load
/// by path, built from bare game objects with the game's components and blank art.
/// </summary>
public static class Scenes {
	public static void register() {
		Engine.RegisterScene(0, buildStart);
		Engine.RegisterScene(1, buildBattle);
		Engine.RegisterPrefab("UI/Prefabs/HPBar", hpBar());
		foreach (string name in new string[] { "DialogStart", "DialogPause", "DialogTimeOut", "DialogBaseCrashed", "DialogLevelCompleate", "DialogReward", "DialogPremium", "DialogPremiumOk", "LoadingScreen" }) {
			Engine.RegisterPrefab("UI/Prefabs/Dialogs/" + name, dialog(name));
		}
		Engine.RegisterPrefab("Battle/Maps/Town", town());
		Engine.RegisterPrefab("Battle/Objects/base", battleBase());
		Engine.RegisterPrefab("Battle/Plane/Plane", plane());
		Engine.RegisterPrefab("Tanks/shell/Shell", shell(true));
		Engine.RegisterPrefab("Tanks/shell/ShellSPG", shell(false));
		foreach (string name in new string[] { "SCAL", "MCAL", "BCAL", "CONTACT", "DeathExplosion", "DeathExplosionBase" }) {
			Engine.RegisterPrefab("Prefabs/Battle/" + name, new GameObject(name));
		}
		foreach (JSONNode row in JSON.Parse(Resources.Load<TextAsset>("infoTanks").text)["RECORDS"].AsArray) {
			InfoTank info = new InfoTank(row);
			string path = "Tanks/" + Game.getCampName(info.campaign) + "/" + new string[] { "TANK", "AT-SPG", "SPG" }[info.type - 1] + "/" + info.name + "/" + info.name;
			Engine.RegisterPrefab(path, tankModel(info));
		}
	}

	/// <summary>
	/// Scene 0: the persistent Game, the before-battle screen and a camera.
	/// </summary>
	public static void buildStart() {
		GameObject game = new GameObject("Game");
		game.AddComponent<Game>().infoTanksjson = Resources.Load<TextAsset>("infoTanks");
		game.AddComponent<GPGS>();
		game.AddComponent<AudioListener>();
		GameObject canvas = ui("Canvas", null);
		GameObject beforeBattle = ui("BeforeBattle", canvas);
		beforeBattle.AddComponent<BeforeBattle>().cashT = text("Cash", beforeBattle);
		camera();
	}

	/// <summary>
	/// Scene 1: the battle's Canvas with its controller, scroll and tank panel, the HUD and the camera.
	/// </summary>
	public static void buildBattle() {
		Transform cameraT = camera();
		GameObject canvas = ui("Canvas", null);
		BattleController battleController = canvas.AddComponent<BattleController>();
		battleController.deathTanks = text("DeathTanks", canvas);
		battleController.battleScroll = canvas.AddComponent<GUIBattleScroll>();
		battleController.battleScroll.cameraT = cameraT;
		battleController.battleScroll.contentTransform = ui("Content", canvas).GetComponent<RectTransform>();
		battleController.tanksPanel = canvas.AddComponent<GUIBattleTanksPanel>();
		GameObject container = ui("Container", canvas);
		for (int i = 0; i < 7; i++) {
			GameObject widget = ui("Tank" + i, container);
			widget.AddComponent<Button>();
			widget.AddComponent<Image>();
			GUIBattleTankWidget w = widget.AddComponent<GUIBattleTankWidget>();
			w.greenS = new Sprite();
			w.grayS = new Sprite();
			w.tankImage = image("Icon", widget);
			w.levelT = text("Level", widget);
			w.nameT = text("Name", widget);
			w.costT = text("Cost", widget);
			w.lockObj = ui("Lock", widget);
			w.starGO = ui("Star", widget);
			w.starFillImage = image("StarFill", w.starGO);
			w.overLayImage = image("Overlay", widget);
		}
		ui("HUD", null);
	}

	private static Transform camera() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>();
		camera.transform.position = new Vector3(60, 5, 0);
		camera.transform.rotation = Quaternion.Euler(5, -90, 0);
		return camera.transform;
	}

	private static GameObject hpBar() {
		GameObject bar = ui("HPBar", null);
		GUIHPBar guiHPBar = bar.AddComponent<GUIHPBar>();
		guiHPBar.fillImage = image("Fill", bar);
		guiHPBar.damageT = text("Damage", bar);
		return bar;
	}

	private static GameObject dialog(string name) {
		GameObject dialog = ui(name, null);
		switch (name) {
			case "DialogStart": dialog.AddComponent<DialogStart>(); break;
			case "DialogPause": dialog.AddComponent<DialogPause>(); break;
			case "DialogTimeOut":
			case "DialogBaseCrashed": dialog.AddComponent<DialogBaseCrashed>().cashT = text("Cash", dialog); break;
			case "DialogLevelCompleate": dialog.AddComponent<DialogLevelCompleate>().cashT = text("Cash", dialog); break;
			case "DialogReward": dialog.AddComponent<DialogReward>().priceT = text("Price", dialog); break;
		}
		return dialog;
	}

	private static GameObject town() {
		GameObject map = new GameObject("Town");
		child("base1", map, new Vector3(0, 0, -45));
		child("base2", map, new Vector3(0, 0, 45));
		return map;
	}

	private static GameObject battleBase() {
		GameObject b = new GameObject("base");
		b.AddComponent<Base>();
		BoxCollider box = b.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 3, 0);
		box.size = new Vector3(8, 6, 8);
		b.AddComponent<AudioSource>();
		child("top", b, new Vector3(0, 9, 0));
		GameObject activator = child("activator", b, Vector3.zero);
		activator.AddComponent<TankActivator>();
		BoxCollider zone = activator.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(12, 8, 12);
		return b;
	}

	private static GameObject plane() {
		GameObject root = new GameObject("Plane");
		GameObject plane = child("plane", root, new Vector3(0, 25, 0));
		plane.AddComponent<PlaneController>();
		plane.AddComponent<Animator>();
		return root;
	}

	private static GameObject shell(bool tankShell) {
		GameObject s = new GameObject(tankShell ? "Shell" : "ShellSPG");
		if (tankShell) {
			s.AddComponent<Shell>();
		} else {
			s.AddComponent<ShellSPG>();
		}
		s.AddComponent<Rigidbody>().mass = 10;
		s.AddComponent<BoxCollider>().size = new Vector3(0.002f, 0.002f, 0.004f);
		child("shell", s, Vector3.zero).AddComponent<TrailRenderer>();
		return s;
	}

	/// <summary>
	/// A tank model: hull collider, wheels with their bones, tracks, the gun pointing forward along
	/// its -up axis (rest pose -90 on x) and the points the scripts look up.
	/// </summary>
	private static GameObject tankModel(InfoTank info) {
		GameObject tank = new GameObject(info.name);
		tank.AddComponent<TankController>();
		tank.AddComponent<Rigidbody>().mass = 4000 + 6000 * info.level;
		BoxCollider box = tank.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1.2f, 0);
		box.size = new Vector3(3, 2.4f, 6);
		for (int i = 1; i <= 3; i++) {
			GameObject wheel = child("w" + i, tank, new Vector3(0, 0.4f, i * 1.5f - 3));
			wheel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			wheel.AddComponent<MeshRenderer>();
			child("b" + i, tank, wheel.transform.localPosition);
		}
		child("n1", tank, new Vector3(0, 0.6f, 2.8f));
		child("ltrack", tank, new Vector3(-1.2f, 0.4f, 0)).AddComponent<SkinnedMeshRenderer>();
		child("rtrack", tank, new Vector3(1.2f, 0.4f, 0)).AddComponent<SkinnedMeshRenderer>();
		child("top", tank, new Vector3(0, 4, 0));
		GameObject gun = child("gun", tank, new Vector3(0, 2, 1));
		gun.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		child("gunPoint", gun, new Vector3(0, -3, 0));
		child("COM", tank, new Vector3(0, 0.5f, 0));
		child("body", tank, new Vector3(0, 1.2f, 0)).AddComponent<MeshRenderer>();
		return tank;
	}

	private static GameObject child(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	private static GameObject ui(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	private static Text text(string name, GameObject parent) {
		return ui(name, parent).AddComponent<Text>();
	}

	private static Image image(string name, GameObject parent) {
		return ui(name, parent).AddComponent<Image>();
	}
}
