// The battle prefabs the code loads by name (the player with its joystick, the beans), built in code on the engine's
// Resources placeholders, as the Unity prefab files are not in the tree; parts the code never names stay blank.
using UnityEngine;
using UnityEngine.UI;

public static class BattlePrefabs
{
	// Once per start, before WeaponPool loads: Resources keeps each loaded asset.
	public static void Build()
	{
		GameObject player = Resources.Load<GameObject>("PlayerCtrl");
		if (player.GetComponents<PlayerCtrl>().Length > 0) return;
		// The skill effects (WeaponPool's Weapon/, Hit/, Attack/): each acts on what its trigger sphere touches.
		string[] folders = { "Weapon/", "Hit/", "Attack/" };
		System.Type[] kinds = { typeof(WeaponPoolType), typeof(HitPoolType), typeof(AttackPoolType) };
		for (int k = 0; k < 3; k++)
			foreach (string name in System.Enum.GetNames(kinds[k]))
				((GameObject)Resources.Load(folders[k] + name)).AddComponent<SphereCollider>().isTrigger = true;
		// The player stands on its feet (capsule above the pivot); "Player" tag and layer are what triggers and casts look for.
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		CharacterController cc = player.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 1, 0);
		player.AddComponent<Rigidbody>();
		player.AddComponent<PhotonView>();
		PlayerCtrl pc = player.AddComponent<PlayerCtrl>();
		Object.DestroyImmediate(pc.playController.gameObject);
		pc.playController = cc;
		pc.beanCollector.isTrigger = true;
		pc.beanCollector.radius = 1.5f;
		pc.beanCollector.gameObject.tag = "Collector";
		// The aim marks: range, direction line, area, ring.
		SkillAimShow aim = pc.AimAtTarget_T.gameObject.AddComponent<SkillAimShow>();
		for (int i = 0; i < 4; i++) aim.needChangeColorImageList.Add(Child<Image>("aim_" + i, aim.transform));
		Object.DestroyImmediate(pc.PlayerJoyStickPrefab);
		pc.PlayerJoyStickPrefab = JoyStick();
		for (int i = 1; i <= 4; i++)
		{
			GameObject bean = (GameObject)Resources.Load(i < 4 ? "Bean_Prefab_" + i : "Exp_Prefab");
			bean.AddComponent<SphereCollider>().isTrigger = true;
			bean.AddComponent<BeanSystem>();
		}
	}

	// The HUD the local player gets: skill slots, passive picks and icons, quick-chat phrases.
	static GameObject JoyStick()
	{
		GameObject js = Resources.Load<GameObject>("PlayerJoyStickPrefab");
		PlayerButtonEventReg reg = js.AddComponent<PlayerButtonEventReg>();
		reg.allSkillPos_T = new Transform[5];
		for (int i = 0; i < 5; i++) reg.allSkillPos_T[i] = Child<Transform>("skillPos_" + i, js.transform);
		for (int i = 0; i < 3; i++)
		{
			// An offer is its own button (the click handler reads the offer off the clicked object).
			SkillPassiveCompoent offer = Child<SkillPassiveCompoent>("randomPassive_" + i, reg._randomPassiveObj.transform);
			Object.DestroyImmediate(offer.skillButton);
			offer.skillButton = offer.gameObject;
			reg._randomPassiveSkillList.Add(offer);
		}
		for (int i = 0; i < 6; i++)
		{
			reg._myPassiveSkillList.Add(Child<SkillPassiveCompoent>("myPassive_" + i, reg.UI_randomPassiveObj.transform));
			reg._myPassiveSkillInfoList.Add(Child<PassiveSkillInfoMono>("passiveInfo_" + i, reg.Obj_MyPassiveSkillInfo.transform));
		}
		foreach (string phrase in new[] { "Attack!", "Retreat!" })
		{
			Text t = Child<Text>("chat_" + reg.all_ChatBtnList.Count, reg.Panel_Chat_Sub.transform);
			t.text = phrase;
			reg.all_ChatBtnList.Add(t.gameObject);
		}
		for (int i = 0; i < 2; i++) reg.chatShowPosList.Add(Child<Transform>("chatPos_" + i, reg.Panel_ChatShow.transform));
		// The emote and phrase lists sit in their panels; panels, cooldowns and item templates start hidden.
		reg.Panel_Face_Sub.transform.SetParent(reg.Panel_Face.transform, false);
		reg.Panel_Chat_Sub.transform.SetParent(reg.Panel_Chat.transform, false);
		foreach (GameObject hidden in new[] { reg.Panel_Face, reg.Panel_Chat, reg.FaceCD_Root, reg.ChatCD_Root, reg.Obj_FaceSubBtn, reg.Obj_ChatShowItem })
			hidden.SetActive(false);
		reg.Obj_ChatShowItem.AddComponent<ChatInGameItemMono>().showTime = 3;
		// The skill button kinds, laid out hidden (the code shows each clone).
		foreach (GameObject button in new[] { reg.ClickSkillButtonPrefab, reg.DirectionAimSkillJsPrefab, reg.CircleAimSkillJsPrefab, reg.WalkingAimSkillJsPrefab })
		{
			button.SetActive(false);
			// The stick's background ring is art only: its thumb's image takes the touch (SetEnable turns that off).
			NORRIVIK_JoyStick stick = button.AddComponent<SkillJsComponent>().Js;
			stick.bgImage.raycastTarget = false;
			stick.thumbTransform.gameObject.AddComponent<Image>();
		}
		return js;
	}

	static T Child<T>(string name, Transform parent) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		return g.GetComponents<T>().Length > 0 ? g.GetComponent<T>() : g.AddComponent<T>();
	}
}
