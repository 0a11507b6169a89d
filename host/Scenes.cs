// The scenes of the build (the Unity scene files are not in the tree): each scene's root objects and components,
// built in code; fields Unity would have wired to another object are wired here, the rest the engine fills.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static readonly string[] Names = { "Scene_Login", "Scene_Ui", "PunBasics-Room for Guid", "PunBasics_Room_7", "PunBasics_Room_10001" };
	// The Android bridge's inspector switch for the ReYun analytics SDK (--reyun).
	public static bool OpenReYunGame;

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
		BattlePrefabs.Build();
		Root<LoginController>("LoginController");
		Root<WeaponPool>("WeaponPool");
		Root<Android2Unity>("Android2Unity").OpenReYunGame = OpenReYunGame;
		Root<TimerSystem>("TimerSystem");
	}

	// The window tree is found as "Canvas/Ui_Main"; MgrMain gets it before its Awake, in place of a blank one.
	static void Menu()
	{
		GameObject canvas = new GameObject("Canvas"), ui = Child("Ui_Main", canvas.transform);
		ui.SetActive(false);
		WndMono wndMono = ui.AddComponent<WndMono>();
		// The top bar's tabs (one toggle group, main on): WndCommon tells them apart by name.
		Tabs(wndMono.wndCommonMono, wndMono.wndCommonMono.toggleList, "Tab_Main", "Tab_Hero", "Tab_Skill", "Tab_Summon", "Tab_face", "Tab_Shop");
		// The skill window's and the skill picker's filter buttons, one per SkillTag, each with its selected mark.
		foreach (var (w, tags) in new[] { (wndMono.wndSkillMono.transform, wndMono.wndSkillMono.toggleList), (wndMono.wndSkillListMono.transform, wndMono.wndSkillListMono.toggleList) })
			foreach (IO.Operations.SkillTag tag in System.Enum.GetValues(typeof(IO.Operations.SkillTag)))
			{
				GameObject f = Child("Tag_" + tag, w);
				tags.Add(new skillToggleInfo { skillType = tag, skillObj = f, toggleObj = Child("Selected", f.transform) });
			}
		// The loadout's and the robot match's hero and skin tabs (two buttons, each with its selected marks) and their pages, each with its list.
		WndHeroEditMono edit = wndMono.wndHeroEditMono;
		HeroTabs(edit.toggleList, edit.btnHeroObj, edit.btnHeroSkinObj, edit.Grid_HeroList, edit.objHeroList, edit.Grid_HeroSkinList, edit.objHeroSkinList);
		WndRobotMatchMono robot = wndMono.wndRobotMatchMono;
		HeroTabs(robot.toggleList, robot.btnHeroObj, robot.btnHeroSkinObj, robot.Grid_HeroList, robot.objHeroList, robot.Grid_HeroSkinList, robot.objHeroSkinList);
		// The profile's tabs, likewise (WndPlayer tells them apart by name).
		UnityEngine.UI.ToggleGroup playerTabs = wndMono.wndPlayerMono.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
		foreach (string tab in new[] { "Tab_Main", "Tab_Rank", "Tab_History", "Tab_Season" })
		{
			UnityEngine.UI.Toggle t = Child(tab, wndMono.wndPlayerMono.transform).AddComponent<UnityEngine.UI.Toggle>();
			t.isOn = tab == "Tab_Main";
			t.group = playerTabs;
			wndMono.wndPlayerMono.Toggle_List.Add(t);
		}
		// Its other pages, panels and row templates lie hidden until shown; the tier rewards list is in its panel.
		WndPlayerMono pm = wndMono.wndPlayerMono;
		foreach (Component c in new Component[] { pm.Obj_Rank, pm.Obj_History, pm.objMySeasons, pm.Obj_Rank.rewardListMono.ItemPrefab, pm.Obj_History.matchMono.obj_Prefabs, pm.objMySeasons.ItemPrefab })
			c.gameObject.SetActive(false);
		pm.Obj_Rank.Panel_Rule.SetActive(false);
		pm.Obj_Rank.Panel_Reward.SetActive(false);
		pm.Obj_Rank.rewardListMono.transform.SetParent(pm.Obj_Rank.Panel_Reward.transform, false);
		// The profile editor's three sex choices are one toggle group.
		UnityEngine.UI.ToggleGroup sex = wndMono.wndInfoMono.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
		foreach (UnityEngine.UI.Toggle t in new[] { wndMono.wndInfoMono.Tog_Man, wndMono.wndInfoMono.Tog_Women, wndMono.wndInfoMono.Tog_BaoMi }) t.group = sex;
		// The hint is a toast over the screen, not a page: opening it hides no other window.
		wndMono.wndHintMono.isALLWnd = false;
		// The shop's tabs in WndShop's index order, each toggle showing its own panel; popups and row templates hidden.
		WndShopMono shop = wndMono.wndShopMono;
		UnityEngine.UI.ToggleGroup shopTabs = shop.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
		GameObject[] shopPanels = { shop.PurchaseMono.gameObject, shop.NormalTradeMono.gameObject, shop.SecretTradeMono.gameObject, shop.skinTradeMono.gameObject, shop.BuffShop.gameObject };
		string[] shopTabNames = { "Tab_purchase", "Tab_trade", "Tab_Secret", "Tab_skin", "Tab_other" };
		for (int i = 0; i < shopTabNames.Length; i++)
		{
			WndShopTabItemMono tab = Child(shopTabNames[i], shop.transform).AddComponent<WndShopTabItemMono>();
			Object.DestroyImmediate(tab.Obj_MonoPanel);
			tab.Obj_MonoPanel = shopPanels[i];
			tab.Tog.group = shopTabs;
			shop.Tog_List.Add(tab);
		}
		foreach (Component c in new Component[] { shop.BuyMono, shop.confirmMono, shop.PurchaseMono.itemMono, shop.NormalTradeMono.itemMono, shop.SecretTradeMono.itemMono, shop.skinTradeMono.itemMono })
			c.gameObject.SetActive(false);
		// The buff shop's row template (hidden) and the one buy panel (closed) its rows share.
		BuffShopItem buffRow = shop.BuffShop.ItemPrefab.AddComponent<BuffShopItem>();
		Object.DestroyImmediate(buffRow.BuyPanel.gameObject);
		buffRow.BuyPanel = Child("BuyPanel", shop.BuffShop.transform).AddComponent<WndBuffShopBuyMono>();
		buffRow.BuyPanel.gameObject.SetActive(false);
		shop.BuffShop.ItemPrefab.SetActive(false);
		// The settings' two tabs with their panels and its two battle controls, one toggle group; the setting panel holds the
		// sound, control and overlay switches, the report panel the six reasons, the text and the send button.
		WndSettingMono set = wndMono.wndSettingMono;
		Tabs(set, set.Tog_Tab, "Tab_Setting", "Tab_Report");
		set.Obj_List.Add(Child("Panel_Setting", set.transform));
		set.Obj_List.Add(Child("Panel_Report", set.transform));
		set.Obj_List[1].SetActive(false);
		UnityEngine.UI.ToggleGroup operation = set.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
		foreach (UnityEngine.UI.Toggle t in new[] { set.Tog_OperationFix, set.Tog_OperationMove }) t.group = operation;
		foreach (UnityEngine.UI.Toggle t in new[] { set.Tog_Music, set.Tog_MusicBg, set.Tog_OperationFix, set.Tog_OperationMove, set.Tog_Fps, set.Tog_Ping })
			t.transform.SetParent(set.Obj_List[0].transform, false);
		for (int i = 1; i <= 6; i++) set.Tog_List.Add(Child("Tog" + i, set.Obj_List[1].transform).AddComponent<UnityEngine.UI.Toggle>());
		set.Ipt_Other.transform.SetParent(set.Obj_List[1].transform, false);
		set.Btn_Report.transform.SetParent(set.Obj_List[1].transform, false);
		// The chat's tabs ([0] world for OnOpen, [1] friend for OnChatSetCurUserInfo) and the relation window's:
		// each window tells them apart by name.
		Tabs(wndMono.wndChatMono, wndMono.wndChatMono.Tog_List, "Tab_World", "Tab_Friend", "Tab_Team");
		Tabs(wndMono.wndRelationMono, wndMono.wndRelationMono.toggleList, "Tab_Follow", "Tab_Fan", "Tab_Blacklist");
		// The relation window's make-friend panel and, in it, the QR and shake panels with their parts lie closed.
		WndRelationMakeFriend mf = wndMono.wndRelationMono.wndMF;
		foreach (Component c in new Component[] { mf.Btn_CloseCheckQRPanel.transform, mf.QRcodeImage, mf.QRcodeBG })
			c.transform.SetParent(mf.CheckQR_Panel.transform, false);
		foreach (Component c in new Component[] { mf.BtnClose_Shake_Panel.transform, mf.UnShake_Text.transform, mf.InShake_Text.transform, mf.OverShake_Text.transform, mf.ShakeRankImage,
			mf.ShakeHeadImage, mf.ShakeNameText, mf.ShakeRankText, mf.Shake_Male_Obj.transform, mf.Shake_Female_Obj.transform, mf.Shake_Secret_Obj.transform })
			c.transform.SetParent(mf.Shake_Panel.transform, false);
		foreach (GameObject g in new[] { mf.CheckQR_Panel, mf.Shake_Panel, mf.gameObject }) g.SetActive(false);
		// The event window's two tabs; the leaderboard's boards and periods ([2] all-time), one column title per board.
		Tabs(wndMono.wndEventMono, wndMono.wndEventMono.Tog_List, "Tab_sign", "Tab_milepost");
		WndRankMono rank = wndMono.wndRankMono;
		Tabs(rank, rank.Tog_RankTypeList, "Tab_Rank", "Tab_Point", "Tab_Win", "Tab_Follower", "Tab_Like");
		Tabs(rank, rank.Tog_RankTimeTypeList, "Tab_Daily", "Tab_Weekly", "Tab_All");
		foreach (UnityEngine.UI.Toggle t in rank.Tog_RankTypeList) rank.Obj_RankTitleList.Add(Child("Title" + t.name.Substring(3), rank.transform));
		// Their row templates (the rank row's medals and stripe too) and the quest and sign-in tip panels lie hidden until shown.
		WndDailyQuestMono dq = wndMono.wndDailyQuestMono;
		WndEventLevelRewardNewMono lvl = wndMono.wndEventMono.rewardLvlNewMono;
		foreach (Component c in new Component[] { dq.Obj_Item, dq.Obj_GiftTips, dq.Obj_BookTips, wndMono.wndEventMono.SignOnMono.prefab, wndMono.wndEventMono.SignOnMono.Tips,
			lvl.startPrefab, lvl.middlePrefab, lvl.endPrefab, rank.Obj_prefabs, wndMono.wndSeasonRewardMono.ItemPrefab, wndMono.wndSeasonRewardMono.ItemPrefab.ItemPrefab,
			rank.Obj_prefabs.Rank1, rank.Obj_prefabs.Rank2, rank.Obj_prefabs.Rank3, rank.Obj_prefabs.ToggleBg })
			c.gameObject.SetActive(false);
		// The team lobby's three member slots; its and the custom room's friends / recent teammates tabs; the custom room's
		// 3 teams x 3 places, each with its player's parts in its player item.
		for (int i = 1; i <= 3; i++) wndMono.wndTeamMono.teamList.Add(Child("Slot" + i, wndMono.wndTeamMono.transform).AddComponent<WndTeamItemMono>());
		foreach (var (w, list) in new (Component, List<teamToggleInfo>)[] { (wndMono.wndTeamMono, wndMono.wndTeamMono.toggleList), (wndMono.wndRoomMono, wndMono.wndRoomMono.toggleList) })
		{
			List<UnityEngine.UI.Toggle> teamTabs = new List<UnityEngine.UI.Toggle>();
			Tabs(w, teamTabs, "Tab_Friend", "Tab_Lately");
			for (int i = 0; i < teamTabs.Count; i++) list.Add(new teamToggleInfo { teamType = (teamToggleType)i, teamObj = teamTabs[i].gameObject });
		}
		for (int t = 1; t <= 3; t++)
			for (int i = 1; i <= 3; i++)
			{
				WndRoomItemMono p = Child("Place" + t + i, wndMono.wndRoomMono.transform).AddComponent<WndRoomItemMono>();
				foreach (Component c in new Component[] { p.playerIcon, p.playerSkill_1, p.playerSkill_2, p.playerSkill_3, p.playerSkill_tf, p.playerName, p.Obj_RoomMaster.transform,
					p.Obj_Ready.transform, p.objTxtReady.transform, p.objTxtCancelReady.transform, p.objGridSkill.transform, p.objTxtUnknow.transform })
					c.transform.SetParent(p.playerItem.transform, false);
				wndMono.wndRoomMono.itemList.Add(new RoomItemInfo { teamId = t, itemId = i, itemMono = p });
			}
		// The scrolling notice's inspector speed and the widths its layout gives the banner and the text; like the horn
		// banner below it runs over the main screen, not as a page.
		wndMono.wndLoopTextMono.isALLWnd = false;
		wndMono.wndLoopTextMono.loopSpeed = 100;
		wndMono.wndLoopTextMono.objBg.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 40);
		wndMono.wndLoopTextMono.txtLoopContent.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 40);
		// The horn banner likewise; it runs over the main screen (shown or hidden by alpha), not as a page.
		wndMono.wndLoopHornTextMono.isALLWnd = false;
		wndMono.wndLoopHornTextMono.objBg.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 40);
		wndMono.wndLoopHornTextMono.txtLoopContent.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 40);
		// Windows are laid out closed (OnOpen shows them); the main window and the top bar are the menu itself, the
		// FPS/ping overlay (never opened) is always there.
		foreach (BaseMono w in ui.GetComponentsInChildren<BaseMono>(true))
			if (w.transform.parent == ui.transform && w != wndMono.wndMainMono && w != wndMono.wndCommonMono && w != wndMono.wndFpsMono) w.gameObject.SetActive(false);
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
		// The floor the players stand on (top at y 0); in the lava map the lava's bed (top at -0.25), a step below the areas.
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		ground.transform.position = new Vector3(0, index == 4 ? -0.75f : -0.5f, 0);
		// The arena's edge: a wall on each side of the floor holds the players in.
		for (int side = 0; side < 4; side++)
		{
			GameObject wall = new GameObject("Wall_" + side);
			wall.AddComponent<BoxCollider>().size = side < 2 ? new Vector3(1, 20, 102) : new Vector3(102, 20, 1);
			wall.transform.position = side < 2 ? new Vector3(side * 101 - 50.5f, 0, 0) : new Vector3(0, 0, (side - 2) * 101 - 50.5f);
		}
		GameObject manager = new GameObject("MyGameManager");
		// The death screen counts down as long as a robot takes to come back.
		MyGameManager game = manager.AddComponent<MyGameManager>();
		game.deathPanel._rebornTime = 3;
		// The rank medals shown at the end (1st to 9th).
		for (int r = 1; r <= 9; r++)
		{
			game.Rank_ObjList.Add(Child("Rank_" + r, manager.transform));
			game.Rank_ObjList[r - 1].SetActive(false);
		}
		manager.AddComponent<RoomDataManager>();
		GameModeManager mode = Root<GameModeManager>("GameModeManager");
		HpUIRoot hp = Root<HpUIRoot>("HpUIRoot");
		hp.hpItemPrefab.gameObject.AddComponent<RectTransform>();
		Root<BuildingPool>("BuildingPool");
		// The voice buttons call the voice bar's handlers (wired in the scene).
		TeamVoice voice = Root<TeamVoice>("TeamVoice");
		voice.micGO.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(voice.MicBtn_Click);
		voice.speakerGO.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(voice.SpeakerBtn_Click);
		WndComboMono combo = Root<WndComboMono>("WndCombo");
		// The four-kill panel (up to 4 kills) holds its names and markers 2-4, the super panel its names and markers 5-6.
		foreach (UnityEngine.UI.Text t in new[] { combo.Txt_FourKiller, combo.Txt_FourKilled }) t.transform.SetParent(combo.Obj_FourPanel.transform, false);
		foreach (UnityEngine.UI.Text t in new[] { combo.Txt_SuperKiller, combo.Txt_SuperKilled }) t.transform.SetParent(combo.Obj_SuperPanel.transform, false);
		for (int i = 0; i < 5; i++) combo.killCountList.Add(Child("killCount_" + (i + 2), (i < 3 ? combo.Obj_FourPanel : combo.Obj_SuperPanel).transform));
		combo.Obj_FourPanel.SetActive(false);
		combo.Obj_SuperPanel.SetActive(false);
		if (index == 4)
		{
			WarLockScene warlock = mode.gameObject.AddComponent<WarLockScene>();
			game.mapRadius = 8; // players start on the areas
			Object.DestroyImmediate(warlock.Lava.gameObject);
			warlock.Lava = Trigger<LavaSystem>("LavaSystem", new Vector3(0, -1, 0), new Vector3(100, 1.8f, 100)); // over all of the bed, under the areas' top
			for (int id = 1; id <= 11; id++)
			{
				GameObject area = Trigger<LavaCubeSystem>("LavaCube_" + id, new Vector3((id - 1) % 4 * 8 - 12, -0.5f, (id - 1) / 4 * 8 - 8), new Vector3(8, 1, 8)).gameObject;
				area.GetComponent<BoxCollider>().isTrigger = false; // the areas are the floor; dropped, they leave lava below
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

	// A hero tab and a skin tab, each with its selected marks, and each page with its list.
	static void HeroTabs(List<WndHeroEditToggleInfo> tabs, GameObject heroButton, GameObject skinButton, Component heroList, GameObject heroPage, Component skinList, GameObject skinPage)
	{
		foreach (HeroToggleType type in new[] { HeroToggleType.Hero, HeroToggleType.Skin })
		{
			GameObject b = type == HeroToggleType.Hero ? heroButton : skinButton;
			tabs.Add(new WndHeroEditToggleInfo { heroType = type, objToggle = b, objSelect = Child("Select", b.transform), objTxtWhite = Child("TxtWhite", b.transform) });
		}
		heroList.transform.SetParent(heroPage.transform, false);
		skinList.transform.SetParent(skinPage.transform, false);
	}

	// One toggle group of tabs under the window, the first on.
	static void Tabs(Component wnd, List<UnityEngine.UI.Toggle> list, params string[] names)
	{
		UnityEngine.UI.ToggleGroup g = wnd.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
		foreach (string tab in names)
		{
			UnityEngine.UI.Toggle t = Child(tab, wnd.transform).AddComponent<UnityEngine.UI.Toggle>();
			t.isOn = list.Count == 0;
			t.group = g;
			list.Add(t);
		}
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
