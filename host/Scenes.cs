// The scenes of the build (the Unity scene files are not in the tree): each scene's root objects and components,
// built in code; fields Unity would have wired to another object are wired here, the rest the engine fills.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static readonly string[] Names = { "Scene_Login", "Scene_Ui", "PunBasics-Room for Guid", "PunBasics_Room_7", "PunBasics_Room_10001" };

	// Player settings from the command line, the scene list, then the first scene.
	public static void Start(string server, string dataDir)
	{
		HeadlessPlayer.PersistentDataPath = dataDir;
		HeadlessPlayer.ResourcesRoot = Path.Combine(System.AppContext.BaseDirectory, "Resources");
		McDebugCheat.IpAndPort = server;
		Register();
		SceneManager.LoadScene(0);
	}

	public static void Register()
	{
		SceneManager.RegisterScene(Names[0], 0, Login);
		SceneManager.RegisterScene(Names[1], 1, Menu);
		for (int i = 2; i < Names.Length; i++)
		{
			int index = i;
			SceneManager.RegisterScene(Names[i], i, delegate { Battle(index); });
		}
	}

	static T Root<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		return g;
	}

	// Named as the code reaches them: the Android bridge sends its callbacks to "Android2Unity".
	static void Login()
	{
		Root<LoginController>("LoginController");
		Root<WeaponPool>("WeaponPool");
		Root<Android2Unity>("Android2Unity");
		Root<TimerSystem>("TimerSystem");
	}

	// The window tree is found as "Canvas/Ui_Main"; MgrMain gets it before its Awake, in place of a blank one.
	static void Menu()
	{
		GameObject canvas = new GameObject("Canvas"), ui = Child("Ui_Main", canvas.transform);
		ui.SetActive(false);
		WndMono wndMono = ui.AddComponent<WndMono>();
		// Windows are laid out closed (OnOpen shows them); the main window and the top bar are the menu itself.
		foreach (BaseMono w in ui.GetComponentsInChildren<BaseMono>(true))
			if (w.transform.parent == ui.transform && w != wndMono.wndMainMono && w != wndMono.wndCommonMono) w.gameObject.SetActive(false);
		ui.SetActive(true);
		GameObject main = new GameObject("MgrMain");
		main.SetActive(false);
		MgrMain mgrMain = main.AddComponent<MgrMain>();
		Object.DestroyImmediate(mgrMain.wndMono.gameObject);
		mgrMain.wndMono = wndMono;
		main.SetActive(true);
		Root<LaunchManager>("LaunchManager");
		Root<MyIOPhotonListener>("MyIOPhotonListener");
		Root<GVoiceInit>("GVoiceInit");
		Root<WordsFilter>("WordsFilter");
		Root<McDebug>("McDebug");
	}

	// 2 tutorial and 3 normal map: flags, grass, teleporter; 4 lava map: WarLockScene areas over the lava.
	static void Battle(int index)
	{
		Camera camera = Root<Camera>("Main Camera");
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<FollowTarget>();
		GameObject manager = new GameObject("MyGameManager");
		manager.AddComponent<MyGameManager>();
		manager.AddComponent<RoomDataManager>();
		GameModeManager mode = Root<GameModeManager>("GameModeManager");
		HpUIRoot hp = Root<HpUIRoot>("HpUIRoot");
		hp.hpItemPrefab.gameObject.AddComponent<RectTransform>();
		Root<BuildingPool>("BuildingPool");
		Root<TeamVoice>("TeamVoice");
		WndComboMono combo = Root<WndComboMono>("WndCombo");
		for (int i = 0; i < 5; i++) combo.killCountList.Add(Child("killCount_" + (i + 2), combo.transform));
		combo.Obj_FourPanel.SetActive(false);
		combo.Obj_SuperPanel.SetActive(false);
		BaseWndSingleton<WndCombo, WndComboMono>.Instance.OnInit(combo.gameObject);
		if (index == 4)
		{
			WarLockScene warlock = mode.gameObject.AddComponent<WarLockScene>();
			Object.DestroyImmediate(warlock.Lava.gameObject);
			warlock.Lava = Trigger<LavaSystem>("LavaSystem", new Vector3(0, -3, 0), new Vector3(60, 4, 60));
			for (int id = 1; id <= 11; id++)
			{
				GameObject area = Trigger<LavaCubeSystem>("LavaCube_" + id, new Vector3((id - 1) % 4 * 8 - 12, 0, (id - 1) / 4 * 8 - 8), new Vector3(8, 1, 8)).gameObject;
				GameObject vec = Child("Vec", area.transform), fx = Child("Fx", area.transform);
				fx.SetActive(false);
				warlock.DropAreaList.Add(new WarLockScene.DropArea { AreaId = id, AreaObj = area, Vec = vec.transform, Fx = fx, bubbles = new[] { Child("Bubble", area.transform).transform } });
			}
			return;
		}
		for (int n = 1; n <= 3; n++)
		{
			CaptureFlagSystem flag = Trigger<CaptureFlagSystem>("CaptureFlag_" + n, new Vector3(n * 10 - 20, 0, 8), new Vector3(4, 2, 4));
			flag.flagNum = n;
		}
		Trigger<GrassSystem>("GrassSystem", new Vector3(0, 0, -8), new Vector3(6, 2, 6)).GrassAreaNumber = 1;
		ChronosphereSystem tele = Trigger<ChronosphereSystem>("ChronosphereSystem", new Vector3(12, 0, -8), new Vector3(2, 2, 2));
		tele.targetPosList.Add(Child("Target", tele.transform).transform);
		tele.targetPosList[0].position = new Vector3(-12, 0, -8);
	}

	// A map object with a box trigger (where players step in).
	static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return g.AddComponent<T>();
	}
}
