using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Battle scene manager and HUD (RoomDataManager sits on the same object): spawns the local
/// player and the robots, starts the match clock, keeps the beans on the map in step across
/// clients, shows flags, tower counts, ranks and the death panel, and leaves the room back to
/// Scene_Ui. Built on the PUN Basics game manager.
/// </summary>
public class MyGameManager : Photon.PunBehaviour
{
	public static MyGameManager Instance;

	/// <summary>
	/// Resources prefab of PlayerCtrl, network-instantiated for the local player and for robots.
	/// </summary>
	public string playerPrefabName = "PlayerCtrl";
	public List<Transform> bornPoints = new List<Transform>();
	public float bornRadius = 2f;
	public float mapRadius = 15f;
	public float beanHeight = 0.5f;
	public int initBeanCount = 60;
	public float beanRefillInterval = 5f;
	public float playerNewShoveValue = 0.2f;

	public Text timeText;
	public Text countDownText;
	public Text WarlockTimeText;
	public Text AliveCount;
	public Text skillNum;
	public Text beSkillNum;
	public Text assistNum;
	public Text towerCount_1;
	public Text towerCount_2;
	public Text towerCount_3;
	public GameObject PanelRank;
	public GameObject TowerCountPanel;
	public GameObject AlivePanel;
	public GameObject Obj_GuideEnd;
	public WndPlayerRankMono rankItemSelf;
	public List<WndPlayerRankMono> rankItemList = new List<WndPlayerRankMono>();
	public List<GameObject> Rank_ObjList = new List<GameObject>();
	public Transform EffectStay_T;
	public Transform Ins_Layer_Bottom_1;
	public DeathPanel deathPanel;

	/// <summary>
	/// Bean id to its map position (x, z); robots read it to find beans.
	/// </summary>
	[NonSerialized]
	public Dictionary<int, Vector2> AllBeansPosDic_public = new Dictionary<int, Vector2>();
	private Dictionary<int, BeanSystem> _beans = new Dictionary<int, BeanSystem>();
	private List<CaptureFlagSystem> _flags = new List<CaptureFlagSystem>();
	private int _beanCreateID;
	private bool _beansStarted;
	private float _nextRefill;
	private bool _leaving;
	private int _guidLevel;

	void Awake()
	{
		Instance = this;
		PhotonView view = GetComponent<PhotonView>();
		if (view == null)
		{
			view = gameObject.AddComponent<PhotonView>();
		}
		if (view.viewID == 0)
		{
			view.viewID = 998;
		}
		// HUD parts start hidden; the clock, the game mode and RoomDataManager show them.
		countDownText.gameObject.SetActive(false);
		CommonFunction.SetObjActive(Obj_GuideEnd, false);
		AlivePanel.SetActive(false);
		deathPanel.gameObject.SetActive(false);
		rankItemSelf.gameObject.SetActive(false);
		for (int i = 0; i < Rank_ObjList.Count; i++)
		{
			CommonFunction.SetObjActive(Rank_ObjList[i], false);
		}
		// Nine rows in the rank panel, cloned from the local player's row when not laid out.
		while (rankItemList.Count < 9)
		{
			WndPlayerRankMono item = Instantiate(rankItemSelf, PanelRank.transform);
			item.name = "rankItem_" + (rankItemList.Count + 1);
			rankItemList.Add(item);
		}
		CommonFunction.SetButtonClick(deathPanel.btnReborn, delegate (GameObject go) { deathPanel.ClickRebornButton(); });
		CommonFunction.SetButtonClick(deathPanel.btnLeaveRoom, delegate (GameObject go) { deathPanel.ClickQuitRoomButton(); });
	}

	/// <summary>
	/// Sets up the kill feed, starts the clock, spawns the local player at the team's born point (a
	/// rejoining player gets its own back from the room), reports the battle to the game server (not
	/// in the tutorial or on reconnect), then syncs the chosen loadout.
	/// </summary>
	void Start()
	{
		bool guide = MyIOPhotonListener.instance.IsOpenGuid && MgrLogin.Instance.UserInfo.IsOpenGuid == 1;
		WndCombo.Instance.OnInit(FindObjectOfType<WndComboMono>().gameObject);
		LaunchManager.instance.BeginGameTimeCountDown(timeText, countDownText);
		if (PlayerCtrl.LocalPlayerInstance == null && !LaunchManager.instance.onReconnect)
		{
			PhotonNetwork.Instantiate(playerPrefabName, GetRandomPos(GetPosId(LaunchManager.instance.localPlayerTeamID)), Quaternion.identity, 0);
		}
		if (!guide && !LaunchManager.instance.onReconnect)
		{
			MgrTeam.Instance.ReqSendBattleInfoToUser(PhotonNetwork.room.PlayerCount);
		}
		StartCoroutine(WaitLocalPlayer());
		MgrTeam.Instance.OnSynchroData();
	}

	/// <summary>
	/// Once the local player is in, the game mode hears the scene is complete and the master
	/// spreads the first beans.
	/// </summary>
	IEnumerator WaitLocalPlayer()
	{
		while (PlayerCtrl.LocalPlayerInstance == null)
		{
			yield return new WaitForSeconds(0.2f);
		}
		if (GameModeManager.Instance != null && GameModeManager.Instance.GameMode != null)
		{
			GameModeManager.Instance.GameMode.Notify.broadcast((ushort)ModeMsg.CheckMaster);
		}
		if (PhotonNetwork.isMasterClient && _beans.Count == 0)
		{
			CreateBeans(initBeanCount, 1, Vector3.zero, false);
		}
		_beansStarted = true;
	}

	void Update()
	{
		// The master tops the map up to initBeanCount small beans.
		if (_beansStarted && PhotonNetwork.isMasterClient && Time.time >= _nextRefill)
		{
			_nextRefill = Time.time + beanRefillInterval;
			if (_beans.Count < initBeanCount)
			{
				CreateBeans(initBeanCount - _beans.Count, 1, Vector3.zero, false);
			}
		}
	}

	#region 豆子
	/// <summary>
	/// Beans of one type (1 small, 2 mid, 3 big) for everyone: dropped around a dead player, or
	/// spread over the map.
	/// </summary>
	public void CreateBeans(int count, int beanType, Vector3 pos, bool isDeath)
	{
		if (count <= 0)
		{
			return;
		}
		int[] ids = new int[count];
		Vector2[] posArr = new Vector2[count];
		for (int i = 0; i < count; i++)
		{
			// The last digit of the id is the bean type, so a late joiner can rebuild it.
			ids[i] = ++_beanCreateID * 10 + beanType;
			Vector3 p = isDeath ? pos + new Vector3(Random.Range(-2f, 2f), 0f, Random.Range(-2f, 2f)) : GetRandomPos(0);
			posArr[i] = new Vector2(p.x, p.z);
		}
		photonView.RPC("RPC_CreateBeans", PhotonTargets.All, ids, posArr, pos, isDeath);
	}

	[PunRPC]
	void RPC_CreateBeans(int[] ids, Vector2[] posArr, Vector3 deathPos, bool isDeath)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			AddBean(ids[i], posArr[i], deathPos, isDeath);
		}
	}

	/// <summary>
	/// The beans already on the map, sent by the master to a player who enters late.
	/// </summary>
	public void AddLotBeanOnEnterRoom(int[] ids, Vector2[] posArr, int beanCreateID)
	{
		_beanCreateID = Mathf.Max(_beanCreateID, beanCreateID);
		for (int i = 0; i < ids.Length; i++)
		{
			AddBean(ids[i], posArr[i], Vector3.zero, false);
		}
	}

	private void AddBean(int id, Vector2 pos, Vector3 deathPos, bool isDeath)
	{
		if (_beans.ContainsKey(id))
		{
			return;
		}
		_beanCreateID = Mathf.Max(_beanCreateID, id / 10);
		int type = Mathf.Clamp(id % 10, 1, 3);
		GameObject go = BuildingPool.instance.GetBuildingGO((BuildingPoolType)(type - 1));
		go.transform.SetParent(BuildingPool.instance.effectShow_T);
		go.transform.localScale = Vector3.one;
		BeanSystem bean = go.GetComponent<BeanSystem>();
		bean.beanID = id;
		bean.beanType = type;
		bean.beanExp = type;
		bean.UpdatePosition(new Vector3(pos.x, beanHeight, pos.y), deathPos, isDeath);
		_beans.Add(id, bean);
		AllBeansPosDic_public.Add(id, pos);
	}

	/// <summary>
	/// A player touched a bean; the master decides who gets it when several touch it at once.
	/// </summary>
	public void BeanWannaFly(int beanID, int playerID)
	{
		photonView.RPC("RPC_BeanWannaFly", PhotonTargets.MasterClient, beanID, playerID);
	}

	[PunRPC]
	void RPC_BeanWannaFly(int beanID, int playerID)
	{
		if (_beans.ContainsKey(beanID))
		{
			photonView.RPC("RPC_BeanFly", PhotonTargets.All, beanID, playerID);
		}
	}

	[PunRPC]
	void RPC_BeanFly(int beanID, int playerID)
	{
		BeanSystem bean;
		if (_beans.TryGetValue(beanID, out bean))
		{
			_beans.Remove(beanID);
			AllBeansPosDic_public.Remove(beanID);
			bean.BeginFly(playerID);
		}
	}
	#endregion

	/// <summary>
	/// The master hands the map's beans to a real player who joins or comes back.
	/// </summary>
	public void OnAddPlayer(PlayerCtrl pc)
	{
		if (PhotonNetwork.isMasterClient && !pc.isRobot && !pc.photonView.isMine && AllBeansPosDic_public.Count > 0)
		{
			int[] ids = new int[AllBeansPosDic_public.Count];
			Vector2[] posArr = new Vector2[ids.Length];
			AllBeansPosDic_public.Keys.CopyTo(ids, 0);
			AllBeansPosDic_public.Values.CopyTo(posArr, 0);
			pc.photonView.RPC(PlayerCtrl.Method_RPC_CreateBeansOnConnected, pc.photonView.owner, ids, posArr, _beanCreateID);
		}
	}

	#region 机器人
	/// <summary>
	/// Master: creates the robots listed in LaunchManager.RobotIDs that are not in the scene yet.
	/// </summary>
	public void BeginCreate()
	{
		List<int> ids = new List<int>(LaunchManager.instance.RobotIDs);
		for (int i = 0; i < ids.Count; i++)
		{
			if (RoomDataManager.instance.GetPlayerCtrl(ids[i]) == null)
			{
				CreateOneRobot(ids[i], LaunchManager.instance.onReconnect, false, i);
			}
		}
	}

	/// <summary>
	/// Spawns a robot from its room entry: at its team's born point, anywhere on the map when
	/// the match is already running (reconnect), or in front of the player in the tutorial.
	/// </summary>
	public void CreateOneRobot(int robotId, bool isReconnect, bool isGuide, int index)
	{
		string json = PhotonNetwork.room.GetJson(robotId);
		if (json == null)
		{
			DebugGame.LogError("机器人数据不存在：" + robotId);
			return;
		}
		JsonValue js = JsonUtility.ToObjectFromJS(json);
		PlayerPrivateData data = new PlayerPrivateData(js);
		Vector3 pos;
		if (isGuide && PlayerCtrl.LocalPlayerInstance != null)
		{
			pos = PlayerCtrl.LocalPlayerInstance.transform.position + new Vector3(3f * index, 0f, 5f);
		}
		else
		{
			pos = GetRandomPos(isReconnect ? 0 : GetPosId(data.TeamID));
		}
		GameObject go = PhotonNetwork.InstantiateSceneObject(playerPrefabName, pos, Quaternion.identity, 0, null);
		PlayerCtrl pc = go.GetComponent<PlayerCtrl>();
		pc.PlayerID = robotId;
		pc.isRobot = true;
		// A scene object, so it moves to the new master client; marked in the room, so that one
		// does not create it again.
		js.Add("IsCreated", "1");
		PhotonNetwork.room.SetJson(robotId, JsonUtility.ToStringForJS(js));
	}

	/// <summary>
	/// Tutorial level 1 is the movement stage on the local player; levels 2 and 3 are fights
	/// against one and then two robots. Each level is set up once.
	/// </summary>
	public void UpdateGuidTest()
	{
		UserInfo user = MgrLogin.Instance.UserInfo;
		if (!MyIOPhotonListener.instance.IsOpenGuid || user.IsOpenGuid != 1 || !PhotonNetwork.isMasterClient)
		{
			return;
		}
		if (_guidLevel < user.InGuidLargeLevel)
		{
			_guidLevel = user.InGuidLargeLevel;
			if (user.InGuidLargeLevel == (int)PlayerMoveGuidComponent.GuidLargeLevelType.MoveGuidType)
			{
				PlayerCtrl.LocalPlayerInstance.gameObject.AddComponent<PlayerMoveGuidComponent>();
			}
			else
			{
				LaunchManager.instance.CreateOneRobot(user.InGuidLargeLevel - 1);
			}
		}
	}
	#endregion

	/// <summary>
	/// A random point within bornRadius of born point pointId (1 to 3), or anywhere on the map
	/// for 0.
	/// </summary>
	public Vector3 GetRandomPos(int pointId)
	{
		Vector3 center = Vector3.zero;
		float range = mapRadius;
		if (pointId > 0)
		{
			range = bornRadius;
			if (pointId <= bornPoints.Count && bornPoints[pointId - 1] != null)
			{
				center = bornPoints[pointId - 1].position;
			}
			else
			{
				// Without born points the three teams start on a circle, 120 degrees apart.
				double angle = pointId * Math.PI * 2 / 3;
				center = new Vector3((float)Math.Cos(angle), 0f, (float)Math.Sin(angle)) * (mapRadius * 0.6f);
			}
		}
		return center + new Vector3(Random.Range(-range, range), 0f, Random.Range(-range, range));
	}

	private int GetPosId(int teamId)
	{
		if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.Warlock)
		{
			return 0;
		}
		Dictionary<int, int> posDic = PhotonNetwork.room.GetTeamPosID_Dic();
		return posDic.ContainsKey(teamId) ? posDic[teamId] : teamId;
	}

	/// <summary>
	/// Master, every 30 s: the other clients take the master's clock.
	/// </summary>
	public void AdjustGameTime()
	{
		photonView.RPC("RPC_AdjustGameTime", PhotonTargets.All, LaunchManager.instance.gameTimeInt);
	}

	[PunRPC]
	void RPC_AdjustGameTime(int gameTime)
	{
		if (!PhotonNetwork.isMasterClient)
		{
			LaunchManager.instance.gameTimeFloat = gameTime + 0.5f;
		}
	}

	public void AddFlag(CaptureFlagSystem flag)
	{
		_flags.Add(flag);
	}

	[PunRPC]
	void RefreshFlagShow(int flagNum, int teamId, int point, bool returnToNobody)
	{
		for (int i = 0; i < _flags.Count; i++)
		{
			if (_flags[i] != null && _flags[i].flagNum == flagNum && _flags[i].myTower != null)
			{
				_flags[i].myTower.SetPoint(teamId, point, returnToNobody);
			}
		}
	}

	/// <summary>
	/// Flags held by teams 1 to 3.
	/// </summary>
	public void RefreshTowerCount(byte[] countArray)
	{
		Text[] texts = { towerCount_1, towerCount_2, towerCount_3 };
		for (int i = 0; i < texts.Length && i < countArray.Length; i++)
		{
			CommonFunction.SetText(texts[i], countArray[i].ToString());
		}
	}

	[PunRPC]
	void DropArea(int index)
	{
		GameModeManager.Instance.GameMode.Notify.broadcast<int>((ushort)ModeMsg.DropArea, index);
	}

	/// <summary>
	/// Skill 9001 (the snake sword) is cast like the other shots.
	/// </summary>
	public void CustomSkill9001(SkillParameterData spd, PlayerCtrl pc)
	{
		pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
	}

	/// <summary>
	/// The local player died: the death panel counts down to the reborn button; its leave button
	/// leaves the room.
	/// </summary>
	public void Death(Action reborn)
	{
		deathPanel.gameObject.SetActive(true);
		deathPanel.regDeathDelegate(reborn, LeaveRoom);
	}

	public void LeaveRoom()
	{
		if (_leaving)
		{
			return;
		}
		_leaving = true;
		if (PhotonNetwork.room != null)
		{
			PhotonNetwork.LeaveRoom();
		}
		else
		{
			SceneManager.LoadScene(GameSceneIndex.Scene_Ui.ToString());
		}
	}

	/// <summary>
	/// Back to the menu; LaunchManager's scene-loaded hook then runs the game-over callback.
	/// </summary>
	public override void OnLeftRoom()
	{
		SceneManager.LoadScene(GameSceneIndex.Scene_Ui.ToString());
	}
}
