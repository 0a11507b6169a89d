/*
 * Drives one networked player or robot avatar in a Photon room. After Start, a coroutine waits for
 * the battle scene and a PlayerID, then reads this player's JSON from the room to rebuild
 * PlayerPrivateData, the head bar, the hero passive, the skill-event components and, for robots,
 * the AI components. Each frame, Update copies health, exp, score and level into the bar and
 * applies gravity for the owner. Timed effects are counters in playerStateNum, raised and lowered
 * by coroutines that RPC_SkillEffectAdd starts by method name, and they wait on LaunchManager's
 * countdown game timer. OnDamage runs on the client that detected a hit and broadcasts the
 * outcome; RPC_ReceiveDamage's coroutine calls OnDeath when health reaches zero. Bush, smoke and
 * invisibility rules decide on each client which material, body and bar are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AI;
using DG.Tweening;
using IO.Operations;
using Photon;
using UnityEngine;
/// <summary>
/// IPunObservable lets OnPhotonSerializeView stream the owner's id, health, exp, score, level and
/// score string to the other clients.
/// </summary>
public class PlayerCtrl : PunBehaviour, IPunObservable {
	/// <summary>
	/// Set only for the owned, non-robot avatar in addObjectInSceneLoaded. DelayAddOneTeamPlayer
	/// waits for it, and ChangeAreaView and RefreshState skip their visibility work while it is
	/// null.
	/// </summary>
	public static PlayerCtrl LocalPlayerInstance;

	public Texture normalTexture;
	/// <summary>
	/// A copy of normalMaterial with hurtTexture in its _MatCap slot, built once the player's data
	/// has loaded. RefreshState(true) shows it during the 0.3 s HurtShow flash.
	/// </summary>
	Material _hurtMaterial;
	Material _curMaterial;
	public Texture hurtTexture;
	public Material normalMaterial;
	public Material freezeMaterial;
	[SerializeField]
	public float moveSpeedDefault = 3.0f;
	/// <summary>
	/// Speed buffs add buffValue * moveSpeedDefault while they run and take off the same amount
	/// when they end. For example, default 3 with a 0.5 buff gives 4.5. OnDeath sets it to 0, and
	/// OnReborn and RemoveCanMoveBuff reset it to the default.
	/// </summary>
	public float moveSpeed { get; private set; }
	public Material InvisibleMaterial;
	public SkinnedMeshRenderer smRender;
	public int AIConfigId;
	/// <summary>
	/// Update applies it as a fixed downward Move of Gravity * deltaTime per frame. The owner
	/// therefore falls at a steady 10 units per second rather than accelerating.
	/// </summary>
	public float Gravity = 10;
	public GameObject effectObj;
	public GameObject effectObjInPlayerAni;
	public bool InUnsafeArea;
	public float InLavaTime;
	/// <summary>
	/// Incremented by OnDamage on every hit with shoterID 0. LavaDamage turns it into a damage
	/// ramp.
	/// </summary>
	public int LavaDamageCount;
	private HpItem _hp;
	Tweener faceTweener;
	public CharacterController playController;
	public Transform WalkingDir_T;
	[HideInInspector]
	public Vector2 walkingAimDirV2 = Vector2.zero;
	/// <summary>
	/// The last joystick direction. WalkingDir_T is rebuilt only when the input changes, so a held
	/// stick does not recompute the camera-relative rotation every frame.
	/// </summary>
	Vector2 lastDir = Vector2.zero;
	[HideInInspector]
	public Vector3 randomV3 = Vector3.zero;
	public SphereCollider beanCollector;
	public GameObject PlayerJoyStickPrefab;
	private Transform JoyStick_T;
	[HideInInspector]
	public bool isAttack;
	[HideInInspector]
	public Transform effectStay_T;
	public Transform bulletShotPoint_T;
	public Transform InductorPoint_T;
	public Transform AimAtTarget_T;
	public Transform CircleAimRoot_T;
	public Transform CircleAimTarget_T;
	[HideInInspector]
	public InductorManager inductorMgr;
	public Transform search_T;
	[HideInInspector]
	public Action continueSkillBreakOffCallback;
	/// <summary>
	/// True while a random passive choice is on screen, so RefreshLevelInfo opens only one at a
	/// time. SetPassiveSkill clears it when the choice is made.
	/// </summary>
	private bool _isCreateRandomSkill;
	/// <summary>
	/// Speed used by ConstraintMove, copied from moveSpeedDefault at init. Speed buffs therefore do
	/// not change how far a constraint pushes the player.
	/// </summary>
	public float _initSpeed = 3.0f;
	/// <summary>
	/// The owner's value is the source of truth. Remote copies are overwritten by each
	/// OnPhotonSerializeView read and changed by the IE_ damage and heal coroutines.
	/// </summary>
	private int health = 100;
	public int maxHealth = 100;
	[HideInInspector]
	public PlayerPrivateData ppData = new PlayerPrivateData();

	public Animator playerAni;
	public const string Trigger_attack = "Attack";
	public const string Trigger_run = "Run";
	public const string Integer_skill = "SkillNum";
	public const string Float_speed = "Speed";
	public const string Trigger_hit = "Hit";
	[HideInInspector]
	public bool isRobot;
	[HideInInspector]
	public int PlayerID;
	[HideInInspector]
	public BaseHeroPassiveSkill baseHeroPassiveSkill;

	/// <summary>
	/// Indexed by PlayerState. Counted states hold the number of active sources and flag states
	/// hold 0 or 1; any value above 0 means the state is active. RPC_RefreshStateUI replaces the
	/// whole array with the sender's.
	/// </summary>
	[HideInInspector]
	public int[] playerStateNum = new int[30];
	/// <summary>
	/// Per-area entry count for this player, indexed by area id (0..49). Overlapping triggers of
	/// the same area stack, so the player leaves the area only when the count drops back to 0.
	/// </summary>
	private int[] playerAreaNumArray = new int[50];
	/// <summary>
	/// Area id to the number of teammates inside it. PlayerChangeArea writes it on every teammate's
	/// instance, and the local player's copy decides whether an enemy in a bush is lit up.
	/// </summary>
	private Dictionary<int, int> teammateAreaNumArray = new Dictionary<int, int>();
	/// <summary>
	/// Smoke areas this player is in. Keys are used as a set, and a key of -PlayerID marks a smoke
	/// owned by that player.
	/// </summary>
	public Dictionary<int, int> fireSmokeAreaNumArray = new Dictionary<int, int>();
	/// <summary>
	/// Skill id to this player's live projectiles of that skill, matched by SSP.instanceID in the
	/// destroy, reflect and bounce RPCs.
	/// </summary>
	public Dictionary<int, List<SkillSystem>> bulletDic = new Dictionary<int, List<SkillSystem>>();
	[HideInInspector]
	public Dictionary<int, BaseSkillEvent> baseSkillEventDic = new Dictionary<int, BaseSkillEvent>();
	/// <summary>
	/// Skill id to one BuffData per effect type. It holds the value and countdown end time that the
	/// running speed or invincibility coroutine reads, so a re-applied buff can move that end time
	/// without starting a second coroutine.
	/// </summary>
	private Dictionary<int, List<BuffData>> playerAllBuffDataDic = new Dictionary<int, List<BuffData>>();
	/// <summary>
	/// Recent reflect records per skill for CanReflect, capped at five entries per skill.
	/// </summary>
	private Dictionary<int, List<ReflectData>> reflectSkillDic = new Dictionary<int, List<ReflectData>>();
	public bool isTeamMode = true;
	//广播数据
	private byte playerLevel = 1;
	private byte lastPlayerLevel = 1;
	private short playerPing = 900;
	[HideInInspector]
	public string ppDataScoreStr = string.Empty;
	private string lastScoreStr = string.Empty;
	private string playerFlagTimeValue = string.Empty;
	/// <summary>
	/// These lists record each rate a buff added, and the same value is removed when that buff
	/// ends.
	/// </summary>
	private List<float> speedDownRateList = new List<float>();
	private List<float> speedUpRateList = new List<float>();
	private List<float> reduceDamageRateList = new List<float>();
	private List<float> increaseDamageRateList = new List<float>();
	private float transValue = 1f;

	#region 协程与RPC方法名
	public const string Method_InvisibleStateAdd = "InvisibleStateAdd";
	public const string Method_DamageReductionStateAdd = "DamageReductionStateAdd";
	public const string Method_DamageInCreaseStateAdd = "DamageInCreaseStateAdd";
	public const string Method_InSelfIgnitionAdd = "InSelfIgnitionAdd";
	public const string Method_ReflectStateAdd = "ReflectStateAdd";
	public const string Method_SuperReflectStateAdd = "SuperReflectStateAdd";
	public const string Method_EffectSpeedUp = "EffectSpeedUp";
	public const string Method_EffectRecoverHP = "EffectRecoverHP";
	public const string Method_EffectSpeedDown = "EffectSpeedDown";
	public const string Method_EffectStopState = "EffectStop";
	public const string Method_PoisonThread = "PoisonThread";
	public const string Method_GroupDot = "GroupDot";
	public const string Method_FreezeStateAdd = "FreezeStateAdd";
	public const string Method_VacuumStateAdd = "VacuumStateAdd";
	public const string Method_SilentStateAdd = "SilentStateAdd";
	public const string Method_HaulState = "HaulStateAdd";
	public const string Method_InvincibleStateAdd = "InvincibleStateAdd";
	public const string Method_AthanasyStateAdd = "AthanasyStateAdd";
	public const string Method_ImmuneDeBuffStateAdd = "ImmuneDeBuffStateAdd";
	public const string Method_InJumpStateAdd = "InJumpStateAdd";
	public const string Method_ShoveStateAdd = "ShoveStateAdd";
	public const string Method_SprintStateAdd = "SprintStateAdd";
	public const string Method_NewShoveStateAdd = "ShoveNewAdd";
	public const string Method_FaceShow = "FaceShow";
	public const string Method_RPC_DestroyBullet = "RPC_DestroyBullet";
	public const string Method_RPC_DestroyBullet_WithNoEffect = "RPC_DestroyBullet2";
	public const string Method_RPC_BulletSkillReflect = "RPC_BulletSkillReflect";
	public const string Method_RPC_SkillBounce = "RPC_SkillBounce";
	public const string Method_RPC_AttackTrigger = "RPC_AttackTrigger";
	public const string Method_RPC_RunTrigger = "RPC_RunTrigger";
	public const string Method_RPC_HitEffectShow = "RPC_HitEffectShow";
	public const string Method_RPC_HitBulletEffectShow = "RPC_HitBulletEffectShow";
	public const string Method_RPC_SkillAction = "RPC_SkillAction";
	public const string Method_RPC_SetHealthUIActive = "RPC_SetHealthUIActive";
	public const string Method_RPC_RefreshStateUI = "RPC_RefreshStateUI";
	public const string Method_RPC_ChangePos = "RPC_ChangePos";
	public const string Method_RPC_ConstraintMove = "RPC_ConstraintMove";
	public const string Method_RPC_CreateBeansOnConnected = "RPC_CreateBeansOnConnected";
	public const string Method_RPC_RefreshLevel = "RPC_RefreshLevel";
	public const string Method_RPC_DamageCallBack = "RPC_DamageCallBack";
	public const string Method_RPC_SetPassiveSkillIdList = "RPC_SetPassiveSkillIdList";
	public const string Method_RPC_RemoveSkillID_2101_Buff = "RPC_RemoveSkillID_2101_Buff";
	public const string Method_RPC_HealthChange = "RPC_HealthChange";
	public const string Method_RPC_ReceiveDamage = "RPC_ReceiveDamage";
	public const string Method_RPC_AddHP = "RPC_AddHP";
	public const string Method_RPC_SkillEffectAdd = "RPC_SkillEffectAdd";
	public const string Method_RPC_ShoveNewAdd = "RPC_ShoveNewAdd";
	public const string Method_RPC_FaceShow = "RPC_FaceShow";
	#endregion

	#region Getter Setter
	public int PlayerScore {
		get {
			return playerScore;
		}
	}

	public int Health {
		get {
			return health;
		}
	}
	/// <summary>
	/// In Warlock battles every player is their own side, so the side is the PlayerID; in other
	/// modes it is the TeamID. Each read also rewrites isTeamMode to match the current battle type.
	/// </summary>
	public int SideID {
		get {
			if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.Warlock) {
				isTeamMode = false;
			} else {
				isTeamMode = true;
			}
			if (isTeamMode) {
				return ppData.TeamID;
			}
			return PlayerID;
		}
	}

	public bool IsInvisible {
		get {
			return playerStateNum[(int)PlayerState.Invisible] > 0;
		}
	}
	public bool IsReflect {
		get {
			return playerStateNum[(int)PlayerState.Reflect] > 0;
		}
	}
	public bool IsSuperReflect {
		get {
			return playerStateNum[(int)PlayerState.SuperReflect] > 0;
		}
	}
	public bool IsSilent {
		get {
			return playerStateNum[(int)PlayerState.Silent] > 0;
		}
	}

	public bool IsSprint {
		get {
			return playerStateNum[(int)PlayerState.Sprint] > 0;
		}
	}
	public bool IsSelfIgnition {
		get {
			return playerStateNum[(int)PlayerState.SelfIgnition] > 0;
		}
	}
	[HideInInspector]
	public bool HasDead;
	/// <summary>
	/// Blocked by the same states as CanMove plus isAttack, so an attack cannot start while another
	/// is still playing. Stop and Silent are not checked here.
	/// </summary>
	public bool CanAttack {
		get {
			if (HasDead || isAttack || playerStateNum[(int)PlayerState.BeFreeze] > 0
			    || playerStateNum[(int)PlayerState.InVacuum] > 0 || playerStateNum[(int)PlayerState.ShoveMove] > 0
			    || playerStateNum[(int)PlayerState.Sprint] > 0 || playerStateNum[(int)PlayerState.Haul] > 0
			    || playerStateNum[(int)PlayerState.InJump] > 0) {
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Dead, frozen, vacuumed, shoved, sprinting, hauled and jumping players cannot steer. The Stop
	/// state is checked separately in the move methods, where it blocks translation but not
	/// turning.
	/// </summary>
	public bool CanMove {
		get {
			if (HasDead || playerStateNum[(int)PlayerState.BeFreeze] > 0 || playerStateNum[(int)PlayerState.InVacuum] > 0
			    || playerStateNum[(int)PlayerState.ShoveMove] > 0 || playerStateNum[(int)PlayerState.Sprint] > 0 || playerStateNum[(int)PlayerState.Haul] > 0
			    || playerStateNum[(int)PlayerState.InJump] > 0) {
				return false;
			}
			return true;
		}
	}
	[HideInInspector]
	public int AreaNumber;
	public byte PlayerLevel {
		get {
			return playerLevel;
		}
	}
	#endregion
	#region 奖励结算变量相关
	int playerExp = 0;
	int playerScore = 0;
	float accumulationDamage;
	int lastHP;
	int lastExp;
	int lastScore;
	[HideInInspector]
	public bool InitDown;
	#endregion

	#region 受击锁定处理相关变量

	protected float _beAttackTime;

	protected AIFightState _fightState;

	#region AI组件对象

	private AIComponent _aiComponent;
	private AIMoveComponent _aiMoveComponent;
	private AISkillComponent _skillComponent;


	public AIFightState FightState {
		get { return _fightState; }
	}
	public AIComponent AiComponent {
		get { return _aiComponent; }
	}
	public AIMoveComponent AiMoveComponent {
		get { return _aiMoveComponent; }
	}
	public AISkillComponent SkillComponent {
		get { return _skillComponent; }
	}

	protected EventNotifyBase<ushort> _notify;
	public EventNotifyBase<ushort> Notify {
		get { return _notify; }
	}
	#endregion

	/// <summary>
	/// Must run before any OnDamage call, because OnDamage broadcasts the BeAttack fight state
	/// through _notify. It is called once the battle scene has loaded.
	/// </summary>
	protected void Init() {
		_notify = new EventNotifyBase<ushort>();
		_notify.add<AIFightState>((ushort)FightMsg.BeAttackState, SetFightState);
	}
	void OnDestroy() {
		if (_notify != null) {
			_notify.CleanUp();
		}
	}
	/// <summary>
	/// Records the time of the last hit. Update drops back to Normal one second after
	/// _beAttackTime.
	/// </summary>
	protected void SetFightState(AIFightState state) {
		_fightState = state;

		if (_fightState == AIFightState.BeAttack) {
			_beAttackTime = Time.time;
		}
	}
	#endregion
	#region Unity周期函数
	/// <summary>
	/// Starts in the Normal state with full default health and speed. The real values come later
	/// from the room JSON.
	/// </summary>
	void Awake() {
		ppData.playerCtrl = this;
		ppData.isConnected = true;
		RefreshPlayerStateTo(PlayerState.Normal);
		health = maxHealth;
		moveSpeed = moveSpeedDefault;
		inductorMgr = InductorPoint_T.gameObject.GetComponent<InductorManager>();

		// One timer slot per capture flag in the current match.
		for (int i = 0; i < LaunchManager.instance.CaptureFlagCount; i++) {
			flagTimeList.Add(0f);
		}
		// The avatar survives the scene switch into battle. addObjectInSceneLoaded finishes its
		// setup after that switch.
		DontDestroyOnLoad(this.gameObject);
	}
	private List<float> flagTimeList = new List<float>();

	/// <summary>
	/// Runs as a coroutine. On the master client it destroys orphaned human avatars whose owner has
	/// left, yielding once per frame; the coroutine ends when the object is destroyed.
	/// </summary>
	IEnumerator Start() {
		while (!isRobot && photonView.owner == null && PhotonNetwork.isMasterClient) {
			DebugGame.Log("出现被遗弃的预制体gameObject.name = " + gameObject.name, DebugColor.Custom_PurplePlus);
			PhotonNetwork.Destroy(photonView);
			yield return new WaitForEndOfFrame();
		}
		if (photonView.isMine && !isRobot) {
			// The owner's Photon nickname holds its numeric player id. Remote copies get PlayerID
			// from the first serialized stream read instead.
			if (int.TryParse(photonView.owner.NickName, out PlayerID)) {
				DebugGame.Log("初始化ID成功:" + PlayerID, DebugColor.Null);
			} else {
				DebugGame.LogError("初始化ID失败，请检查");
			}
		}
		inductorMgr.playerCtrl = this;
		// Removed again in OnDisable.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
		StartCoroutine(addObjectInSceneLoaded());
	}

	/// <summary>
	/// 等待进入战斗场景后初始化玩家数据、UI与技能
	/// </summary>
	/// <returns></returns>
	IEnumerator addObjectInSceneLoaded() {
		// Polls every 0.1 s until the scene is past level 1 and a nonzero PlayerID is known. For
		// remote avatars, the PlayerID arrives only with the first stream packet.
		do {
			yield return new WaitForSeconds(0.1f);
		} while (LaunchManager.nowLevel == 1 || PlayerID == 0);
		Init();
		if (photonView.isMine && !isRobot) {
			MgrMusic.Instance.BGMPlay(4, 1f);
		}
		DebugGame.Log("初始化PlayerID:" + PlayerID, DebugColor.Null);
		_hp = HpUIRoot.Instance.Get(PlayerID);
		_hp.Init(this);
		// Room properties hold one JSON blob per player id. If both reads return null the
		// coroutine ends early, InitDown stays false, and the IE_ health coroutines keep waiting.
		string jsonStr = RoomDataExtensions.GetJson(PhotonNetwork.room, PlayerID);
		if (jsonStr != null) {
			DebugGame.Log("获取到初始化数据：\n" + jsonStr, DebugColor.Null);
		} else {
			Debug.LogError("玩家数据初始化失败导致初始化进程停止，请检查！" + PlayerID);
			//再尝试读取一次
			jsonStr = RoomDataExtensions.GetJson(PhotonNetwork.room, PlayerID);
			if (jsonStr != null) {
				DebugGame.Log("获取到初始化数据：\n" + jsonStr, DebugColor.Null);
			} else {
				Debug.LogError("第二次玩家数据初始化失败导致初始化进程停止，请检查！" + PlayerID);
				yield break;
			}
		}
		// From here on ppData is a fresh object, so the back-reference and connection flag are set
		// again.
		JsonValue _jsonData = JsonUtility.ToObjectFromJS(jsonStr);
		ppData = new PlayerPrivateData(_jsonData);
		ppData.playerCtrl = this;
		ppData.isConnected = true;
		// Seeds both ppDataScoreStr and lastScoreStr, so Update does not see a change on its first
		// frame.
		ppDataScoreStr = ppData.ScoreArray[0] + "@" + ppData.ScoreArray[1] + "@" + ppData.ScoreArray[2];
		lastScoreStr = ppDataScoreStr;
		playerLevel = (byte)ppData.Level;
		playerExp = ppData.PlayerExp;
		lastExp = playerExp;
		playerScore = ppData.PlayerScore;
		lastScore = playerScore;
		// The room data decides whether this avatar is a robot, overriding any value already
		// streamed in.
		isRobot = ppData.isRobot;
		//受击材质
		_hurtMaterial = new Material(normalMaterial);
		_hurtMaterial.SetTexture("_MatCap", hurtTexture);
		_hurtMaterial.name = "HurtMaterial";
		_initSpeed = moveSpeedDefault;
		RefHero heroInfo = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(ppData.HeroID);
		ppData.heroPassiveSkillID = heroInfo.HeroPassiveSkillID;
		// The passive id comes from the hero table, not the JSON. InitBaseHeroPassiveSkillByID may
		// add a component and an effect to this object.
		InitBaseHeroPassiveSkillByID(ppData.heroPassiveSkillID);
		if (photonView.isMine && !isRobot) {
			LocalPlayerInstance = this;
			LaunchManager.instance.LocalPlayerCtrl = this;
		}
		effectStay_T = MyGameManager.Instance.EffectStay_T;
		// Clears effect counters and area bookkeeping that may be left from an earlier scene.
		Array.Clear(playerStateNum, 0, 20);
		Array.Clear(playerAreaNumArray, 0, 50);
		teammateAreaNumArray.Clear();
		// Robots get no skill-event components here; their attacks go through the AI skill
		// component set up below.
		if (!isRobot) {
			InitSkillEvent(ppData.SkillIDList);
		}
		// A player who starts inside a bush has their bar hidden.
		if (AreaNumber != 0) {
			_hp.Active(false);
		}
		if (photonView.isMine) {
			if (!isRobot) {
				FollowTarget.instance.target = this.transform;
				search_T.gameObject.AddComponent<SearchSystem>().BeginSearch(this, search_T);
				// In the tutorial, the local player is made invincible.
				if (MyIOPhotonListener.instance.IsOpenGuid && MgrLogin.Instance.UserInfo.IsOpenGuid == 1) {
					RefreshPlayerStateTo(PlayerState.Invincible);
				}
				if (PlayerJoyStickPrefab != null) {
					GameObject joyStickGO = Instantiate(PlayerJoyStickPrefab);
					JoyStick_T = joyStickGO.transform;
					if (LaunchManager.instance != null) {
						PlayerButtonEventReg buttonReg = joyStickGO.GetComponent<PlayerButtonEventReg>();
						buttonReg.Init(this, ppData.SkillIDList);
						buttonReg.InitPassiveSkill(this);
						//断线重连时恢复已选被动
						if (LaunchManager.instance.onReconnect) {
							// After a reconnect, the passive buttons are rebuilt from the passives
							// already picked.
							buttonReg.UpdateMyPassiveSkillList(this, ppData.passiveSkillIdList);
						}
					}
				} else {
					DebugGame.LogError("摇杆预制件未设置");
				}
			}
		} else {
			// Remote avatars do not search for targets. One that joins already dead is hidden
			// straight away.
			search_T.gameObject.SetActive(false);
			if (Health <= 0) {
				OtherPlayerDeathOnStart();
			}
		}
		// Every client builds the robot AI, but Update only ticks it on the master client.
		if (isRobot) {
			_aiComponent = new AI.AIComponent();
			_skillComponent = new AI.AISkillComponent();
			_aiMoveComponent = new AI.AIMoveComponent();
			_aiComponent.Init(this);
			_aiMoveComponent.Init(this);
			_skillComponent.Init(this, new int[] { (int)SkillId.NormalAttack_2001 });
			search_T.gameObject.SetActive(false);
			gameObject.AddComponent<AI_SkillComponent>();
		}
		_hp.NameText.text = ppData.NickName;
		_hp.LevelText.text = playerLevel.ToString();
		// Recomputes health, attack, speed, scale and max exp for the loaded level before scale
		// and bar are set.
		RefreshLevelInfo(playerLevel);
		transform.localScale = Vector3.one * ppData.playerScaleRate;
		// Places the avatar at a fixed spawn height. Only the owner enables Rigidbody gravity.
		transform.position = new Vector3(transform.position.x, 1.69f, transform.position.z);
		if (photonView.isMine) {
			transform.GetComponent<Rigidbody>().useGravity = true;
		}
		lastHP = Health;
		_hp.HpText.text = Health.ToString();
		//名字与血条颜色
		string colorHex = null;
		// In Warlock battles the local player's name and bar get one colour and everyone else
		// another. In team modes, teams 1 to 3 use LaunchManager's team colours; any other team
		// keeps the prefab colours.
		if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.Warlock) {
			colorHex = ppData.PlayerID == MgrLogin.Instance.UserInfo.Id ? "5EEE3CFF" : "FF8400FF";
		} else if (ppData.TeamID >= 1 && ppData.TeamID <= 3) {
			colorHex = LaunchManager.instance.teamColor_Dic[ppData.TeamID];
		}
		if (colorHex != null) {
			_hp.NameText.color = MgrTeam.Instance.HexToColor(colorHex);
			_hp.Hp.color = MgrTeam.Instance.HexToColor(colorHex);
		}
		// InitDown is set last. It gates the bar follow in Update and the queued health RPC
		// coroutines.
		StartCoroutine(DelayAddOneTeamPlayer());
		InitDown = true;
	}

	/// <summary>
	/// 等待本地玩家生成后再加入队伍显示与房间数据
	/// </summary>
	/// <returns></returns>
	IEnumerator DelayAddOneTeamPlayer() {
		// Waits for the local player so the sides can be compared. Teammates other than the local
		// player get an entry in the team health UI, and every avatar is registered with
		// RoomDataManager.
		while (LocalPlayerInstance == null) {
			yield return new WaitForEndOfFrame();
		}
		if (LocalPlayerInstance.SideID == SideID && LocalPlayerInstance.PlayerID != PlayerID) {
			HpUIRoot.Instance.AddPlayer(this);
		}
		RoomDataManager.instance.AddPlayer(this, true);
	}

	void Update() {

		#region AI逻辑

		// AI components run only on the master client, which moves robots for everyone; a new
		// master picks them up in OnMasterClientSwitched.
		if (PhotonNetwork.isMasterClient) {
			if (_aiComponent != null) {
				_aiComponent.OnUpdate();
			}

			if (_aiMoveComponent != null) {
				_aiMoveComponent.OnUpdate();
			}

			if (_skillComponent != null) {
				_skillComponent.OnUpdate();
			}
		}


		// A hit keeps the BeAttack state for one second after the last SetFightState call.
		if (_fightState == AIFightState.BeAttack && Time.time >= _beAttackTime + 1f) {
			_fightState = AIFightState.Normal;
		}
		#endregion
		// Health is streamed, so every client derives death and revival from it. At 0 the
		// controller is disabled and the body scaled to zero; once health is positive, scale and
		// controller are restored.
		if (health <= 0) {
			if (playController.enabled) {
				DebugGame.Log("玩家Id：" + PlayerID + "死亡!", DebugColor.Blue);
				playController.enabled = false;
			}
			if (transform.localScale.x > 0) {
				transform.localScale = Vector3.zero;
				DebugGame.Log("玩家模型大小修正：Vector3.zero", DebugColor.Custom_PurplePlus);
			}
		} else if (health > 0) {
			// A scale rate of 0 or less falls back to 1, so a revived avatar is never left
			// invisible.
			if (transform.localScale.x <= 0) {
				float rate = ppData.playerScaleRate;
				if (rate <= 0) {
					rate = 1;
				}
				transform.localScale = Vector3.one * rate;
				DebugGame.Log("玩家模型大小修正：rate= " + rate, DebugColor.Custom_PurplePlus);
			}
			if (!playController.enabled) {
				if (transform.localScale.x > 0) {
					DebugGame.Log("玩家Id：" + PlayerID + "复活!", DebugColor.Blue);
					playController.enabled = true;
				}
			}
		}
		// The bar fill is health / maxHealth, for example 75 of 100 gives 0.75. It is capped at 1
		// in case health exceeds maxHealth.
		if (lastHP != Health) {
			float rate = (float)Health / (float)maxHealth;
			if (rate > 1) {
				rate = 1;
			}
			if (_hp != null) {
				_hp.Hp.fillAmount = rate;
			}
			lastHP = Health;
			if (_hp != null) {
				_hp.HpText.text = Health.ToString();
			}
		}
		// Exp fill works the same way against ppData.playerMaxExp, for example 30 of 120 gives
		// 0.25.
		if (lastExp != playerExp) {
			ppData.PlayerExp = playerExp;
			float rate = (float)playerExp / (float)ppData.playerMaxExp;
			if (rate > 1) {
				rate = 1;
			}
			if (_hp != null) {
				_hp.Exp.fillAmount = rate;
			}
			lastExp = playerExp;
		}
		if (lastScore != playerScore) {
			ppData.PlayerScore = playerScore;
			lastScore = playerScore;
		}
		// Parses the streamed score string back into ScoreArray only when it has exactly three
		// '@'-separated parts.
		if (lastScoreStr != ppDataScoreStr) {
			lastScoreStr = ppDataScoreStr;
			var tempArr = ppDataScoreStr.Split('@');
			if (tempArr.Length == 3) {
				ppData.ScoreArray[0] = int.Parse(tempArr[0]);
				ppData.ScoreArray[1] = int.Parse(tempArr[1]);
				ppData.ScoreArray[2] = int.Parse(tempArr[2]);
			}
			DebugGame.Log("<Color=Cyan>玩家分数改变监听：" + ppData.ToString() + "</Color>");
		}
		if (lastPlayerLevel != playerLevel) {
			if (_hp != null) {
				_hp.LevelText.text = playerLevel.ToString();
			}
			lastPlayerLevel = playerLevel;
			ppData.Level = playerLevel;
		}
		// Keeps the head bar above the avatar once setup has finished.
		if (_hp != null && InitDown) {
			_hp.RefreshPos(transform.position);
		}
		// Only the owner moves its controller; other clients get the position from the network.
		if (!photonView.isMine) {
			return;
		}
		//竖直方法重力下落
		if (!playController.isGrounded || !IsGround()) {
			// Gravity applies only when neither the controller nor the downward ray finds ground,
			// and never before setup or while dead.
			if (InitDown && !HasDead) {
				Vector3 gravity = Vector3.down * Gravity * Time.deltaTime;
				playController.Move(gravity);
			}
		}
	}

	private bool IsGround() {
		// 新增解除卡死
		if (playerStateNum[(int)PlayerState.Haul] != 0) {
			// A hauled player counts as grounded, so gravity does not fight the drag.
			return true;
		}
		// Casts downward on the Default layer for (height/2 - center.y) * scale.y. For example,
		// height 2, center 0 and scale 1.2 gives a 1.2-unit ray.
		if (Physics.Raycast(new Ray(transform.position, Vector3.up * -1), (playController.height / 2 - playController.center.y) * transform.localScale.y, 1 << LayerMask.NameToLayer("Default"))) {
			return true;
		}
		return false;
	}
	private void OnApplicationPause(bool pause) {
		DebugGame.Log("切后台" + pause + "|ppData.NickName=" + ppData.NickName + "|ppData.PlayerID=" + ppData.PlayerID, DebugColor.Cyan);
	}
	#endregion
	#region 运动相关接口
	/// <summary>
	/// 开始连续移动时调用的接口
	/// </summary>
	public void JoyStickMoveStart() {
		playerAni.SetFloat("Speed", 2);
	}
	/// <summary>
	/// 停止连续移动时调用的接口
	/// </summary>
	public void JoyStickMoveEnd() {
		playerAni.SetFloat("Speed", 0);
	}
	/// <summary>
	/// 摇杆移动时调用的接口
	/// </summary>
	/// <param name="direction">Direction.</param>
	public void JoyStickControlMove(Vector2 direction) {
		// Silently ignored while any blocking state is active.
		if (!CanMove) {
			return;
		}
		if (!isAttack) {
			if (direction != Vector2.zero) {
				if (direction != lastDir) {
					lastDir = direction;
					// The stick direction is rotated by the camera's yaw, so "up" on the stick
					// always moves away from the camera.
					WalkingDir_T.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0.0f, direction.y))
					                                  * Quaternion.Euler(0.0f, Camera.main.transform.eulerAngles.y, 0.0f);
				}
				// Each call moves the model 60% of the way toward the walking direction, so turns
				// settle within a few frames.
				playerAni.transform.rotation = Quaternion.Lerp(playerAni.transform.rotation, WalkingDir_T.rotation, 0.6f);
			}
			// The Stop state still lets the player turn but not translate.
			if (playerStateNum[(int)PlayerState.Stop] == 0) {
				// Distance per call is forward * deltaTime * moveSpeed * playerSpeedRate. For
				// example, 3 * 1.2 at deltaTime 0.02 gives 0.072 units.
				Vector3 movement = WalkingDir_T.forward * Time.deltaTime * moveSpeed * ppData.playerSpeedRate;
				playController.Move(movement);
			}
		} else if (playerAni.speed < 1) {
			playerAni.speed = 1;
		}
	}
	/// <summary>
	/// 智能转向移动，可用于AI控制
	/// </summary>
	/// <param name="lookAtV3">Look dir vector</param>
	public void SmartMove(Vector3 lookAtV3) {
		if (!CanMove) {
			return;
		}
		if (!isAttack) {
			// Takes a world-space direction with no camera adjustment and turns the model more
			// slowly (10% per call) than joystick input does.
			if (lookAtV3 != Vector3.zero) {
				WalkingDir_T.rotation = Quaternion.LookRotation(lookAtV3);
			}
			playerAni.transform.rotation = Quaternion.Lerp(playerAni.transform.rotation, WalkingDir_T.rotation, 0.1f);
			if (playerStateNum[(int)PlayerState.Stop] == 0) {
				Vector3 movement = WalkingDir_T.forward * Time.deltaTime * moveSpeed * ppData.playerSpeedRate;
				playController.Move(movement);
			}
		} else if (playerAni.speed < 1) {
			playerAni.speed = 1;
		}
	}
	/// <summary>
	/// 限制玩家移动
	/// </summary>
	/// <param name="Dir"></param>
	/// <param name="rate"></param>
	/// <param name="isSelf"></param>
	public void ConstraintMove(Vector3 Dir, float rate, bool isSelf = false) {
		// An invincible player who cannot move is only pushed by a self-issued call; pushes from
		// others are dropped.
		if (playerStateNum[(int)PlayerState.RebornInvincible] > 0 || playerStateNum[(int)PlayerState.Invincible] > 0) {
			if (!isSelf && !CanMove) {
				return;
			}
		}
		// Uses _initSpeed, not moveSpeed, so speed buffs do not scale constraint pushes.
		Vector3 movement = Dir * Time.deltaTime * _initSpeed * rate;
		// A self call moves only this client. Otherwise the movement already computed here is sent
		// to every client, so all apply the same displacement whatever their frame time.
		if (isSelf) {
			playController.Move(movement);
		} else {
			photonView.RPC("RPC_ConstraintMove", PhotonTargets.All, movement);
		}
	}
	#endregion
	#region Internal method

	/// <summary>
	/// Returns the live array, not a copy, so callers see later changes and can change it.
	/// </summary>
	public int[] GetPlayerState() {
		return playerStateNum;
	}

	/// <summary>
	/// Runs on every client when health hits zero through the IE_ coroutines. Crystal drops,
	/// passives, stat loss and robot respawn happen only on the owner.
	/// </summary>
	void OnDeath() {
		DebugGame.Log("本地死亡调用：Player：" + ppData.NickName, DebugColor.Cyan);
		HasDead = true;
		moveSpeed = 0;
		health = 0;
		playerAni.speed = 1;
		playerAni.SetFloat("Speed", 0);
		playerAni.SetInteger("SkillNum", 0);
		transform.localScale = Vector3.zero;
		// Called directly rather than as an RPC, so Delay_Hero_Death's cleanup runs on this client
		// as well.
		RPC_SetHealthUIActive(false);
		// Stopping every coroutine ends all status coroutines before their counters are lowered.
		// The caller resets playerStateNum to Normal before calling this.
		StopAllCoroutines();
		//已死亡屏蔽BUFF物体显示
		SetBuffObjActive(false);
		if (photonView.isMine) {
			int _nextTexture = 2;
			int _nextInitExp = 0;
			// A quarter of the score, rounded up, becomes crystals. For example, score 250 gives
			// 63.
			int _nextCreateCount = Mathf.CeilToInt(playerScore * 0.25f);
#region 寻找攻击者信息，进行属性判定

			// The killer is the last attacker recorded by the health coroutines.
			PlayerCtrl lastAtker = RoomDataManager.instance.GetPlayerCtrl(ppData.wasKilledby_ID);
			if (lastAtker != null) {
				int lastHeroPassiveID = lastAtker.ppData.heroPassiveSkillID;
				switch (lastHeroPassiveID) {
				case (int)HeroPassiveSkillId.HunterID:
					DebugGame.Log("赏金猎人击杀被动经验加成", DebugColor.Yellow);
					// A killer with the Hunter passive raises the drop by half, truncated: 63
					// becomes 94.
					_nextCreateCount = (int)(_nextCreateCount * 1.5f);
					break;
				default:
					break;
				}
				switch (ppData.heroPassiveSkillID) {
				case (int)HeroPassiveSkillId.UltimateCurseID:
					if (MgrLogin.Instance.UserInfo.IsOpenGuid != 1) {
						DebugGame.Log("触发！远古诅咒！", DebugColor.Yellow);
						// The Ultimate Curse passive deals 30% of the killer's max health back to
						// the killer, except in the tutorial.
						lastAtker.photonView.RPC("RPC_ReceiveDamage", PhotonTargets.All, (int)(lastAtker.ppData.playerMaxHealth * 0.3f), PlayerID);
						lastAtker.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, this.transform.position, HitPoolType.SKILL_ID_80005, lastAtker.PlayerID);
					}
					break;
				case (int)HeroPassiveSkillId.BlessingShieldID:
					DebugGame.Log("触发！神圣守护！", DebugColor.Yellow);
					// The Blessing Shield passive heals each player on this side by 30% of this
					// player's max health, rounded up. AddBlood skips anyone at 0 health.
					List<PlayerCtrl> teamPlayer = RoomDataManager.instance.GetTeamPlayerCtrl(this.SideID);
					DebugGame.Log("teamPlayer.Count = " + teamPlayer.Count, DebugColor.Yellow);
					for (int i = 0; i < teamPlayer.Count; i++) {
						DebugGame.Log("HP = " + Mathf.CeilToInt(ppData.playerMaxHealth * 0.3f), DebugColor.Yellow);
						teamPlayer[i].photonView.RPC("RPC_AddHP", PhotonTargets.All, Mathf.CeilToInt(ppData.playerMaxHealth * 0.3f), PlayerID);
						teamPlayer[i].photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, this.transform.position, HitPoolType.SKILL_ID_80008, lastAtker.PlayerID);
					}
					break;
				default:
					break;
				}
			}

#endregion
			// At least one crystal always drops.
			if (_nextCreateCount == 0) {
				_nextCreateCount = 1;
			}
			// The count is split into three crystal tiers (exp tiers 3, 2 and 1). For example, 63
			// gives 2 of the top tier, then 13 gives 2 of the middle tier, and 3 are left for the
			// lowest tier. Only counts strictly above 25 or 5 use the higher tiers, so exactly 25
			// becomes five middle-tier crystals.
			if (_nextCreateCount > 25) {
				_nextTexture = _nextCreateCount / 25;
				_nextCreateCount = _nextCreateCount % 25;
				_nextInitExp = 3;
				MyGameManager.Instance.CreateBeans(_nextTexture, _nextInitExp, transform.position, true);
				DebugGame.Log("玩家ID -- " + ppData.PlayerID + "死亡掉落了" + _nextTexture + "个25经验水晶！", DebugColor.Null);
			}
			if (_nextCreateCount > 5) {
				_nextTexture = _nextCreateCount / 5;
				_nextCreateCount = _nextCreateCount % 5;
				_nextInitExp = 2;
				MyGameManager.Instance.CreateBeans(_nextTexture, _nextInitExp, transform.position, true);
				DebugGame.Log("玩家ID -- " + ppData.PlayerID + "死亡掉落了" + _nextTexture + "个5经验水晶！", DebugColor.Null);
			}
			// The last call drops whatever remains, which can be zero crystals.
			_nextTexture = _nextCreateCount;
			_nextCreateCount = 0;
			_nextInitExp = 1;
			MyGameManager.Instance.CreateBeans(_nextTexture, _nextInitExp, transform.position, true);
			DebugGame.Log("玩家ID -- " + ppData.PlayerID + "死亡掉落了" + _nextTexture + "个1经验水晶！", DebugColor.Null);
			// Players above level 7 drop back to level 7, and the new level is broadcast so every
			// client recomputes stats. Everyone loses all current exp and a quarter of their
			// score: 250 becomes ceil(187.5) = 188.
			if (playerLevel > 7) {
				ppData.Level = 7;
				playerLevel = 7;
				ppData.PlayerExp = 0;
				playerExp = 0;
				playerScore = Mathf.CeilToInt(playerScore * 0.75f);
				photonView.RPC("RPC_RefreshLevel", PhotonTargets.All, playerLevel);
			} else {
				ppData.PlayerExp = 0;
				playerExp = 0;
				playerScore = Mathf.CeilToInt(playerScore * 0.75f);
			}
			// In the tutorial, a robot's death advances the guide once every robot is dead.
			// Outside the tutorial, robots respawn after 3 s, except in Warlock battles.
			if (isRobot) {
				if (MyIOPhotonListener.instance.IsOpenGuid && MgrLogin.Instance.UserInfo.IsOpenGuid == 1) {
					List<PlayerPrivateData> ppdList = RoomDataManager.instance.GetAllPlayerData();
					bool hasAllDead = true;
					foreach (var item in ppdList) {
						if (item.playerCtrl.isRobot && !item.playerCtrl.HasDead) {
							hasAllDead = false;
							break;
						}
					}
					if (hasAllDead) {
						if (MgrLogin.Instance.UserInfo.InGuidLargeLevel == 2) {
							MgrGuid.Instance.ReqGuidForNext();
						} else if (MgrLogin.Instance.UserInfo.InGuidLargeLevel == 3) {
							MgrGuid.Instance.ReqGuidForNext();
						}
					}
				} else {
					if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
						StartCoroutine(RobotDelayReborn(3));
					}
				}
			}
		}
	}

	/// <summary>
	/// 本地调用
	/// </summary>
	private void OnReborn() {
		// Team modes respawn at the team's start point taken from room data; Warlock uses point 0.
		Dictionary<int, int> teamPosDic = RoomDataExtensions.GetTeamPosID_Dic(PhotonNetwork.room);
		int usePointID = 0;
		if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
			usePointID = teamPosDic[ppData.TeamID];
		}
		// Every client moves the avatar and restores its scale and buff visuals.
		photonView.RPC("RPC_ChangePos", PhotonTargets.All, MyGameManager.Instance.GetRandomPos(usePointID), true);
		// Only the owner clears the dead flag, broadcasts the bar, and starts the respawn
		// invincibility.
		if (photonView.isMine) {
			AimAtTarget_T.gameObject.SetActive(false);
			CircleAimRoot_T.gameObject.SetActive(false);
			HasDead = false;
			isAttack = false;
			photonView.RPC("RPC_SetHealthUIActive", PhotonTargets.All, true);
			StartCoroutine(rebornStateAdd());
		}
		// The stat reset below runs on whichever client calls this: the owner's death callback, or
		// the master for robots.
		ppData.OnReborn();
		health = maxHealth;
		moveSpeed = moveSpeedDefault;
		transform.localScale = Vector3.one * ppData.playerScaleRate;
		AreaNumber = 0;
		smRender.material = normalMaterial;
		_hp.Active(true);
		if (JoyStick_T != null) {
			JoyStick_T.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// 延迟重生逻辑
	/// </summary>
	/// <param name="t"></param>
	/// <returns></returns>
	IEnumerator RobotDelayReborn(float t) {
		yield return new WaitForSeconds(t);
		OnReborn();
	}
	/// <summary>
	/// Used when this client joins while the remote player is already dead, so the body and bar
	/// start hidden.
	/// </summary>
	void OtherPlayerDeathOnStart() {
		HasDead = true;
		RefreshPlayerStateTo(PlayerState.Normal);
		transform.localScale = Vector3.zero;
		_hp.Active(false);
	}

	/// <summary>
	/// 将状态重置为只保留目标状态
	/// </summary>
	/// <param name="targetState"></param>
	void RefreshPlayerStateTo(PlayerState targetState) {
		// Every state becomes 0 except the target, which becomes 1. For example, Normal gives an
		// array whose only nonzero entry is Normal.
		for (int i = 0; i < playerStateNum.Length; i++) {
			if (i == (int)targetState) {
				playerStateNum[i] = 1;
			} else {
				playerStateNum[i] = 0;
			}
		}
	}
	/// <summary>
	/// 本地调用
	/// </summary>
	/// <returns></returns>
	IEnumerator rebornStateAdd() {
		// 3 s of respawn invincibility plus the 5014 passive bonus. For example, a bonus of 2
		// gives 5 s.
		float _rebornTime = 3f;
		if (ppData.player_5014_Value > 0) {
			DebugGame.Log("<Color=Yellow>重生无敌时间延长生效：" + ppData.player_5014_Value + "秒</Color>");
			_rebornTime += ppData.player_5014_Value;
		}
		SkillParameterData skillParaData = new SkillParameterData();
		// Plays the Holy Shield visual on all clients for the same duration. InitSkillEvent always
		// registers this skill.
		skillParaData.skillID = (int)SkillId.HolyShield_6003;
		skillParaData.stayTime=_rebornTime;
		photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
		// Replaces all states with RebornInvincible and broadcasts the array, since the owner's
		// counters are authoritative.
		RefreshPlayerStateTo(PlayerState.RebornInvincible);
		photonView.RPC("RPC_RefreshStateUI", PhotonTargets.All, (object)playerStateNum);
		yield return new WaitForSeconds(_rebornTime);
		// Only resets if the invincibility is still active when the wait ends. The reset returns
		// every state to Normal, including any gained during the window.
		if (playerStateNum[(int)PlayerState.RebornInvincible] > 0) {
			RefreshPlayerStateTo(PlayerState.Normal);
			photonView.RPC("RPC_RefreshStateUI", PhotonTargets.All, (object)playerStateNum);
		}
	}
	/// <summary>
	/// 受到伤害
	/// </summary>
	/// <param name="damage">伤害值</param>
	/// <param name="shoterID">射手ID</param>
	/// <param name="skillEffectList">Skill event list.</param>
	/// <param name="__skillId">技能ID</param>
	/// <param name="shoter_T">射手Transform</param>
	public void OnDamage(int damage, int shoterID, List<SkillEffect> skillEffectList, int __skillId, Transform shoter_T = null) {
		// Dead and invincible targets take nothing: no damage, effects or kill credit.
		if (health <= 0 || playerStateNum[(int)PlayerState.Invincible] > 0 || playerStateNum[(int)PlayerState.RebornInvincible] > 0) {
			return;
		}
		// Zero-damage hits still apply effects but skip the on-hit passives below.
		bool isZero = false;
		if (damage == 0) {
			isZero = true;
		}
		PlayerCtrl damagePC = null;
		// With a shooter transform, the attacker's playerDoubleRate is a chance to double. For
		// example, a rate of 0.2 doubles when NextDouble returns 0.2 or less. The transform must
		// carry a PlayerCtrl.
		if (shoter_T != null) {
			damagePC = shoter_T.GetComponent<PlayerCtrl>();
			System.Random x2Rand = new System.Random();
			double x2Value = x2Rand.NextDouble();
			if (damagePC.ppData.playerDoubleRate > 0 && damagePC.ppData.playerDoubleRate >= x2Value) {
				DebugGame.Log("<Color=Yellow>双倍伤害判定生效！！</Color>");
				damage = damage * 2;
			}
		} else {
			damagePC = RoomDataManager.instance.GetPlayerCtrl(shoterID);
		}

		float lowestRate = 1f;

		#region 掉血计算调整

		damage = Mathf.CeilToInt(damage * lowestRate);

		//减伤
		if (ppData.playerBuffReduceRate > 0 && ppData.playerBuffReduceRate <= 1) {
			// A reduction in (0,1] and an increase both apply. For example, 100 damage with 0.3
			// reduction and 0.2 increase gives ceil(100 * 0.7 * 1.2) = 84. Without a reduction,
			// only the increase applies.
			damage = Mathf.CeilToInt(damage * (1f - ppData.playerBuffReduceRate) * (1f + ppData.playerBuffInCrease));
		} else if (ppData.playerBuffInCrease > 0) {
			damage = Mathf.CeilToInt(damage * (1f + ppData.playerBuffInCrease));
		}
		#endregion
		#region OnDamage计分逻辑

		//记录各射手造成的总伤害
		if (ppData.DamageList.ContainsKey(shoterID)) {
			// Per-shooter damage is capped at the health the target had left. For example, 50
			// damage on 30 health records 30.
			ppData.DamageList[shoterID] += health >= damage ? damage : health;
		} else {
			ppData.DamageList.Add(shoterID, health >= damage ? damage : health);
		}
		// Only hits from a known player change lastHitPlayerID; lava (id 0) does not.
		if (damagePC != null) {
			ppData.lastHitPlayerID = shoterID;
		}
		// A vampiric attacker is told the damage dealt so it can heal itself on its owner's
		// client.
		if (damagePC != null && damagePC.ppData.playerVampireRate > 0) {
			DebugGame.Log("伤害吸血！！！");
			damagePC.photonView.RPC("RPC_DamageCallBack", PhotonTargets.All, 1, damagePC.PlayerID, (int)SkillId.VampireAttack_5007, damage);
		}
		// True whenever damage is positive. It switches the AI fight state to BeAttack.
		if (health > (health - damage)) {
			_notify.broadcast<AIFightState>((ushort)FightMsg.BeAttackState, AIFightState.BeAttack);
		}

		#endregion
		#region 特殊判定

		// In Warlock battles player damage is cut to a tenth, rounded up: 84 becomes 9. The
		// skill's Thrust builds up in accumulationDamage, which scales the knockback sent by
		// RPC_ShoveNewAdd whenever the target survives. DamageList above keeps the value from
		// before this cut.
		if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.Warlock && damage != 0 && shoterID != 0) {
			RefSkillInfo _skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(__skillId);
			damage = Mathf.CeilToInt(damage * 0.1f);
			float tempRate = 0;
			if (_skillInfo != null) {
				tempRate = _skillInfo.Thrust;
			}
			int nextHP = Mathf.Clamp(health - damage, 0, maxHealth);
			accumulationDamage += tempRate;
			if (nextHP > 0 && tempRate > 0) {
				photonView.RPC("RPC_ShoveNewAdd", PhotonTargets.All, shoterID, accumulationDamage, __skillId);
			}
		} else if (shoterID == 0) {
			// Any hit with shooter id 0 raises the lava counter that LavaDamage ramps from.
			LavaDamageCount++;
		}
		if (!isZero) {
			switch (ppData.heroPassiveSkillID) {
			case (int)HeroPassiveSkillId.RitualSwordID:
				// The Ritual Sword passive fires once health before this hit is under 30% of max,
				// and only if it is not cooling down.
				float onePercent = (float)health / (float)ppData.playerMaxHealth;
				if (!baseHeroPassiveSkill.inCD && onePercent < 0.3f) {
					baseHeroPassiveSkill.DefaultAction();
				}
				break;
			case (int)HeroPassiveSkillId.SwordHatItID:
				if (MgrLogin.Instance.UserInfo.IsOpenGuid != 1) {
					if (!baseHeroPassiveSkill.inCD) {
						baseHeroPassiveSkill.DefaultAction();
					}
				}
				break;
			default:
				break;
			}
		}
		// The Thorns Aura passive (outside Warlock) makes the attacker lose 10% of this damage,
		// handled in RPC_DamageCallBack.
		if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
			//非金币模式也需要部分被动逻辑
			switch (ppData.heroPassiveSkillID) {
			case (int)HeroPassiveSkillId.ThornsAuraID:
				if (damagePC != null) {
					DebugGame.Log("触发！荆棘光环！");
					damagePC.photonView.RPC("RPC_DamageCallBack", PhotonTargets.All, 2, this.PlayerID, 0, damage);
				}
				break;
			default:
				break;
			}
		}
		#endregion
		if (damagePC != null) {
			switch (damagePC.ppData.heroPassiveSkillID) {
			case (int)HeroPassiveSkillId.ColdCAndAID:
				RefSkill _skillInfo = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(__skillId);
				// An attacker with the Cold mastery passive has a 30-in-100 chance to freeze the
				// target for 2 s when the skill is of water type.
				int radomValue = UnityEngine.Random.Range(0, 100);
				if (_skillInfo != null && (_skillInfo.skillActiveType == SkillActiveType.WATER) && radomValue < 30) {
					DebugGame.Log("寒冰精通被动触发！", DebugColor.Cyan);
					SkillEffect skillEffect = new SkillEffect();
					skillEffect.effectType = SkillEffectType.Freeze;
					skillEffect.effectTime = 2.0f;
					skillEffect.skillId = (int)HeroPassiveSkillId.ColdCAndAID;
					string skillEffectStr = JsonUtility.ToStringForJS(skillEffect.ToJson());
					photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, skillEffectStr);
					photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, this.transform.position, HitPoolType.SKILL_ID_80003, damagePC.PlayerID);
				}
				break;
			default:
				break;
			}
		}
		// Health is subtracted on every client through RPC_ReceiveDamage, so the owner's value and
		// the streamed value agree.
		if (damage > 0) {
			photonView.RPC("RPC_ReceiveDamage", PhotonTargets.All, damage, shoterID);
			photonView.RPC("RPC_HitBulletEffectShow", PhotonTargets.All);
		}

		if (skillEffectList != null && skillEffectList.Count > 0) {
			for (int m = 0; m < skillEffectList.Count; m++) {
				//只处理施加给他人的效果
				if (skillEffectList[m].buffTarget == (int)BeInfluDestType.Self) {
					// Effects meant for the caster are handled in SkillEffectSelfCheck.
					continue;
				}
				// Each effect is re-serialized with the shooter id filled in and applied on all
				// clients through RPC_SkillEffectAdd.
				switch (skillEffectList[m].effectType) {
				case SkillEffectType.Silent:
				case SkillEffectType.DamageReduction:
				case SkillEffectType.STOP:
				case SkillEffectType.RecoverHP:
				case SkillEffectType.Athanasy:
				case SkillEffectType.ImmuneDeBuff:
				case SkillEffectType.GroupDot:
				case SkillEffectType.EffectTargetSpeed:
				case SkillEffectType.Poison:
				case SkillEffectType.Freeze: {
					SkillEffect newSE = skillEffectList[m];
					newSE.shoterID = shoterID;
					string skillEffectStr = JsonUtility.ToStringForJS(newSE.ToJson());
					photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, skillEffectStr);
					break;
				}
				case SkillEffectType.Haul: {
					SkillEffect newSE = skillEffectList[m];
					newSE.shoterID = shoterID;
					string skillEffectStr = JsonUtility.ToStringForJS(newSE.ToJson());
					photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, skillEffectStr);
					break;
				}
				case SkillEffectType.Shove: {
					// Warlock battles use the thrust-based RPC_ShoveNewAdd instead of Shove
					// effects.
					if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
						SkillEffect newSE = skillEffectList[m];
						newSE.shoterID = shoterID;
						string skillEffectStr = JsonUtility.ToStringForJS(newSE.ToJson());
						photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, skillEffectStr);
					}
					break;
				}
				// Swaps positions with the attacker and plays an effect on each. It needs the
				// shooter transform and otherwise only logs an error.
				case SkillEffectType.ExchangePosition: {
					if (shoter_T != null) {
						Vector3 mySelfPos = this.transform.position;
						Vector3 attackerSelfPos = shoter_T.position;
						photonView.RPC("RPC_ChangePos", PhotonTargets.All, attackerSelfPos, false);
						photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, this.transform.position, HitPoolType.SKILL_ID_4003_1, PlayerID);
						damagePC.photonView.RPC("RPC_ChangePos", PhotonTargets.All, mySelfPos, false);
						damagePC.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, damagePC.transform.position, HitPoolType.SKILL_ID_4003_2, damagePC.PlayerID);
					} else {
						DebugGame.LogError("交换技能未传入释放技能者的Transform，请检查");
					}
					break;
				}

				default:
					break;
				}
			}
		}
		// If health is already zero here, the kill is credited. In Warlock, an unknown shooter
		// falls back to the last player who hit this one.
		if (health <= 0) {
			PlayerCtrl shotPC = RoomDataManager.instance.GetPlayerCtrl(shoterID);
			if (shotPC == null) {
				if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.Warlock) {
					shotPC = RoomDataManager.instance.GetPlayerCtrl(ppData.lastHitPlayerID);
				} else {
					DebugGame.LogError("添加分数时无法获取到对应玩家，请检查shoterID=" + shoterID);
				}
			}
			if (shotPC != null) {
				PhotonPlayer shotOwner = shotPC.photonView.owner;
				// A robot killer has no owner, so its score goes to the master client, which
				// controls robots.
				if (shotOwner != null) {
					LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", shotOwner, new int[] { 1, 0, 0 }, shotPC.isRobot, shoterID);
				} else {
					LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", PhotonTargets.MasterClient, new int[] { 1, 0, 0 }, shotPC.isRobot, shoterID);
				}
			}

			#region 大喇叭提示

			// The kill feed is not shown in the tutorial.
			if (MyIOPhotonListener.instance.IsOpenGuid && MgrLogin.Instance.UserInfo.IsOpenGuid == 1) {
				//教学模式屏蔽
			} else {
				if (shotPC != null) {
					LaunchManager.instance.photonView.RPC("RPC_AddDyingMsg", PhotonTargets.All, shotPC.ppData.NickName, ppData.NickName, shotPC.ppData.AddContinuousKill());
				}
			}

			#endregion
		}

	}
	/// <summary>
	/// 岩浆伤害的调用逻辑
	/// </summary>
	public void LavaDamage() {
		// Lava damage grows every second hit: counts 0 and 1 deal 1, counts 2 and 3 deal 2, count
		// 4 deals 3.
		OnDamage(Mathf.FloorToInt(LavaDamageCount / 2f) + 1, 0, new List<SkillEffect>(), 0);
	}
	#endregion
	#region Skill

	/// <summary>
	/// This coroutine and those below are started by method name from RPC_SkillEffectAdd, so
	/// StopCoroutine can cancel them by the same string.
	/// </summary>
	IEnumerator InvisibleStateAdd(float effectTime) {
		//隐身
		playerStateNum[(int)PlayerState.Invisible] = 1;
		RefreshState();
		// LaunchManager.gameTimeFloat counts down, so the end is the current timer minus the
		// duration. For example, 120 with a 5 s effect ends at 115. The clamp makes effects that
		// outlast the match end at 0.
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		// If the state was already cleared early (hit, freeze, death), no reveal effect plays.
		if (playerStateNum[(int)PlayerState.Invisible] > 0) {
			if (photonView.isMine) {
				photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, transform.position, HitPoolType.SKILL_ID_4002, PlayerID);
			}
			playerStateNum[(int)PlayerState.Invisible] = 0;
			RefreshState();
		}

	}
	IEnumerator DamageReductionStateAdd(SkillEffect se) {
		DebugGame.Log("开启减伤协程，减伤比例" + se.effectValue, DebugColor.Custom_GreenPlus);
		playerStateNum[(int)PlayerState.InReduceDamage]++;
		RefreshState();
		// Reductions from several buffs add up, capped at 1. For example, two 0.3 buffs give 0.6.
		// Each buff subtracts only its own value when it ends.
		ppData.playerBuffReduceRate = Mathf.Clamp(se.effectValue + ppData.playerBuffReduceRate, 0, 1f);
		reduceDamageRateList.Add(se.effectValue);
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.InReduceDamage] > 0) {
			DebugGame.Log("关闭减伤协程", DebugColor.Custom_GreenPlus);
			playerStateNum[(int)PlayerState.InReduceDamage]--;
			ppData.playerBuffReduceRate = Mathf.Clamp(ppData.playerBuffReduceRate - se.effectValue, 0, 1f);
			reduceDamageRateList.Remove(se.effectValue);
			RefreshState();
		}
	}
	/// <summary>
	/// Mirrors DamageReductionStateAdd, but raises the damage this player takes.
	/// </summary>
	IEnumerator DamageInCreaseStateAdd(SkillEffect se) {
		DebugGame.Log("开启增伤协程，增伤比例" + se.effectValue, DebugColor.Custom_GreenPlus);
		playerStateNum[(int)PlayerState.InBeHurtInCrease]++;
		RefreshState();
		ppData.playerBuffInCrease = Mathf.Clamp(se.effectValue + ppData.playerBuffInCrease, 0, 1f);
		increaseDamageRateList.Add(se.effectValue);
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.InBeHurtInCrease] > 0) {
			DebugGame.Log("关闭增伤协程", DebugColor.Custom_GreenPlus);
			playerStateNum[(int)PlayerState.InBeHurtInCrease]--;
			ppData.playerBuffInCrease = Mathf.Clamp(ppData.playerBuffInCrease - se.effectValue, 0, 1f);
			increaseDamageRateList.Remove(se.effectValue);
			RefreshState();
		}
	}
	IEnumerator InSelfIgnitionAdd(float effectTime) {
		playerStateNum[(int)PlayerState.SelfIgnition]++;
		RefreshState();

		#region 特殊判定append
		//命中时扣自身血

		RefSkillInfo _skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId((int)SkillId.SelfIgnition_6007);
		if (_skillInfo != null) {
			if (photonView.isMine) {
				// The owner pays a share of current health up front. For example, 100 health with
				// a rate of 0.1 leaves 90. Other clients see the new value through the stream.
				health = Mathf.CeilToInt(health * (1 - _skillInfo.skillValueRate));
			}
		}

		#endregion

		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.SelfIgnition] > 0) {
			playerStateNum[(int)PlayerState.SelfIgnition]--;
			RefreshState();
		}

	}

	/// <summary>
	/// Counts reflect sources; IsReflect stays true until every one has ended.
	/// </summary>
	IEnumerator ReflectStateAdd(float effectTime) {
		DebugGame.Log("开启反射协程", DebugColor.Yellow);
		playerStateNum[(int)PlayerState.Reflect]++;
		RefreshState();
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}

		if (playerStateNum[(int)PlayerState.Reflect] > 0) {
			playerStateNum[(int)PlayerState.Reflect]--;
			RefreshState();
		}
		DebugGame.Log("停止反射协程playerStateNum[(int)PlayerState.Reflect] = " + playerStateNum[(int)PlayerState.Reflect], DebugColor.Yellow);
	}
	IEnumerator SuperReflectStateAdd(float effectTime) {
		DebugGame.Log("开启法术共鸣协程", DebugColor.Yellow);
		playerStateNum[(int)PlayerState.SuperReflect]++;
		RefreshState();
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}

		if (playerStateNum[(int)PlayerState.SuperReflect] > 0) {
			playerStateNum[(int)PlayerState.SuperReflect]--;
			RefreshState();
		}
		DebugGame.Log("停止法术共鸣协程playerStateNum[(int)PlayerState.SuperReflect]=" + playerStateNum[(int)PlayerState.SuperReflect], DebugColor.Yellow);
	}
	/// <summary>
	/// Only increases in (0,1] are accepted. The value and end time live in the skill's BuffData,
	/// so SpeedBuffCoroutine can extend or change a running buff.
	/// </summary>
	IEnumerator EffectSpeedUp(SkillEffect se) {
		DebugGame.Log("收到速度改变比例：" + se.effectValue + "|影响时长：" + se.effectTime + "秒", DebugColor.Yellow);
		if (se.effectValue > 0 && se.effectValue <= 1) {
			playerStateNum[(int)PlayerState.InEffectSpeedUp]++;
			RefreshState();
			// For example, a 0.5 buff on a default of 3 adds 1.5.
			moveSpeed += GetTargetBuffData(se).buffValue * moveSpeedDefault;
			// Re-reads the end time each frame, so an extension made by SpeedBuffCoroutine keeps
			// this loop running.
			while (LaunchManager.instance.gameTimeFloat > GetTargetBuffData(se).buffEndTime) {
				yield return new WaitForEndOfFrame();
			}
			if (playerStateNum[(int)PlayerState.InEffectSpeedUp] > 0) {
				playerStateNum[(int)PlayerState.InEffectSpeedUp]--;
				RefreshState();
			}
			// Resets the run animation speed through RPC_RunTrigger once the buff has ended.
			if (photonView.isMine) {
				photonView.RPC("RPC_RunTrigger", PhotonTargets.All);
			}

			// Subtracts the BuffData's current value, which may have been changed since the start,
			// so moveSpeed returns to where the latest value left it.
			moveSpeed -= GetTargetBuffData(se).buffValue * moveSpeedDefault;
		} else {
			DebugGame.LogError("不予许变态加速");
		}
		DebugGame.Log("结束技能" + se.skillId + "加速协程，当前moveSpeed：" + moveSpeed, DebugColor.Yellow);
	}
	/// <summary>
	/// 加血逻辑
	/// </summary>
	/// <param name="skillEffect"></param>
	/// <returns></returns>
	IEnumerator EffectRecoverHP(SkillEffect skillEffect) {
		DebugGame.Log("开启恢复血量协程", DebugColor.Custom_GreenPlus);
		playerStateNum[(int)PlayerState.EffectHpStop]++;
		RefreshState();
		// The extra 0.7 s ends the tick loop early. The top-up below then covers any ticks the
		// loop missed.
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - skillEffect.effectTime + 0.7f, 0, 9999);
		// Starting at 1 makes the first heal happen on the first frame; after that it heals once
		// per second of frame time.
		float timeCounter = 1;
		int recoverCounter = 0;
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			if (timeCounter >= 1) {
				timeCounter -= 1;
				recoverCounter++;
				if (photonView.isMine) {
					// Each tick heals ceil(maxHealth * effectValue). For example, 200 max with
					// 0.05 gives 10 per tick. Only the owner heals.
					int recoverValue = Mathf.CeilToInt((ppData.playerMaxHealth * skillEffect.effectValue));
					DebugGame.Log("恢复血量协程加血：" + recoverValue, DebugColor.Custom_GreenPlus);
					AddBlood(recoverValue);
				}
			}
			yield return new WaitForEndOfFrame();
			timeCounter += Time.deltaTime;
		}
		// Pays any ticks the loop missed. For example, a 3 s effect that ticked twice adds ceil(3
		// - 2) = 1 more tick.
		if (photonView.isMine && recoverCounter < skillEffect.effectTime) {
			AddBlood(Mathf.CeilToInt(skillEffect.effectTime - recoverCounter) * Mathf.CeilToInt(ppData.playerMaxHealth * skillEffect.effectValue));
		}
		if (playerStateNum[(int)PlayerState.EffectHpStop] > 0) {
			playerStateNum[(int)PlayerState.EffectHpStop]--;
			RefreshState();
		}
		DebugGame.Log("关闭恢复血量协程", DebugColor.Custom_GreenPlus);
	}

	/// <summary>
	/// 获取技能对应的buffdata数据
	/// </summary>
	/// <param name="_se"></param>
	/// <returns></returns>
	public BuffData GetTargetBuffData(SkillEffect _se) {
		// Returns the first BuffData of the skill that has the same effect type. The dictionary
		// indexer throws if the skill has no entry, so callers check ContainsKey or run only after
		// one was added.
		for (int i = 0; i < playerAllBuffDataDic[_se.skillId].Count; i++) {
			if (playerAllBuffDataDic[_se.skillId][i].effectType == _se.effectType) {
				return playerAllBuffDataDic[_se.skillId][i];
			}
		}
		return null;
	}
	/// <summary>
	/// 玩家减速效果
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator EffectSpeedDown(SkillEffect se) {
		DebugGame.Log("收到速度改变比例：" + se.effectValue + "|影响时长：" + se.effectTime + "秒", DebugColor.Yellow);
		// Only slowdowns in (-1,0) are accepted. For example, -0.3 on a default of 3 subtracts 0.9
		// while it lasts.
		if (se.effectValue > -1 && se.effectValue < 0) {
			playerStateNum[(int)PlayerState.InEffectSpeedDown]++;
			RefreshState();
			moveSpeed += GetTargetBuffData(se).buffValue * moveSpeedDefault;
			while (LaunchManager.instance.gameTimeFloat > GetTargetBuffData(se).buffEndTime) {
				yield return new WaitForEndOfFrame();
			}
			if (playerStateNum[(int)PlayerState.InEffectSpeedDown] > 0) {
				playerStateNum[(int)PlayerState.InEffectSpeedDown]--;
				RefreshState();
			}
			if (photonView.isMine) {
				photonView.RPC("RPC_RunTrigger", PhotonTargets.All);
			}
			moveSpeed -= GetTargetBuffData(se).buffValue * moveSpeedDefault;
		} else {
			DebugGame.LogError("不予许变态减速se.effectValue = " + se.effectValue);
		}
		DebugGame.Log("结束技能" + se.skillId + "减速协程，当前moveSpeed：" + moveSpeed, DebugColor.Yellow);

	}
	/// <summary>
	/// 玩家静止逻辑
	/// </summary>
	/// <param name="skillEffect"></param>
	/// <returns></returns>
	IEnumerator EffectStop(SkillEffect skillEffect) {
		DebugGame.Log("开启静止协程，目标时长：" + skillEffect.effectTime, DebugColor.Custom_PurplePlus);
		playerStateNum[(int)PlayerState.Stop]++;
		RefreshState();

		// Real time is measured only for the log line at the end.
		float startCounter = Time.realtimeSinceStartup;

		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - skillEffect.effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.Stop] > 0) {
			playerStateNum[(int)PlayerState.Stop]--;
			RefreshState();
		}

		float endCounter = Time.realtimeSinceStartup - startCounter;
		DebugGame.Log("关闭静止协程，历时：" + endCounter, DebugColor.Custom_PurplePlus);
	}
	/// <summary>
	/// 毒刺施加流程
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator PoisonThread(SkillEffect se) {
		// Only the owner deals the ticks, so each tick is broadcast once through OnDamage's RPC.
		if (photonView.isMine) {
			DebugGame.Log("se.effectCount=" + se.effectCount, DebugColor.Custom_PurplePlus);
			for (int i = 0; i < se.effectCount; i++) {
				yield return new WaitForSeconds(se.effectInterval);
				DebugGame.Log("X2=" + Mathf.CeilToInt(se.effectValue * ppData.playerMaxAp), DebugColor.Custom_PurplePlus);
				// effectCount ticks, one every effectInterval seconds, each dealing
				// ceil(effectValue * this player's playerMaxAp). For example, 0.2 * 50 gives 10.
				OnDamage(Mathf.CeilToInt(se.effectValue * ppData.playerMaxAp), se.shoterID, new List<SkillEffect>(), 0);
			}
		}
	}

	IEnumerator GroupDot(SkillEffect se) {
		yield return new WaitForSeconds(se.effectInterval);
		// After one interval, the master client damages every living player on this player's side
		// within radius effectCount.
		if (PhotonNetwork.isMasterClient) {
			List<PlayerPrivateData> ppList = RoomDataManager.instance.GetAllPlayerData();
			for (int i = 0, length = ppList.Count; i < length; i++) {
				PlayerCtrl pc = ppList[i].playerCtrl;
				if (pc.HasDead || pc.SideID != SideID) {
					continue;
				}
				// Compares squared distances to avoid a square root. For example, radius 3 reaches
				// players within 9 squared units.
				if (Vector3.SqrMagnitude(this.transform.position - pc.transform.position) <= se.effectCount * se.effectCount) {
					PlayerCtrl bombctrl = RoomDataManager.instance.GetPlayerCtrl(se.shoterID);
					if (bombctrl != null) {
						// Damage scales with the bomber's attack, not the victim's.
						pc.OnDamage(Mathf.CeilToInt(se.effectValue * bombctrl.ppData.playerMaxAp), se.shoterID, new List<SkillEffect>(), 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// 冰冻状态
	/// </summary>
	IEnumerator FreezeStateAdd(float effectTime) {
		DebugGame.Log("开启冰冻协程，目标时长：" + effectTime, DebugColor.Cyan);
		playerStateNum[(int)PlayerState.BeFreeze]++;
		// Freezing breaks invisibility.
		if (playerStateNum[(int)PlayerState.Invisible] > 0) {
			playerStateNum[(int)PlayerState.Invisible] = 0;
		}
		RefreshState();
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.BeFreeze] > 0) {
			playerStateNum[(int)PlayerState.BeFreeze]--;
			RefreshState();
		}
		DebugGame.Log("结束冰冻协程", DebugColor.Cyan);
	}
	IEnumerator VacuumStateAdd(float effectTime) {
		// A flag rather than a counter, so a new vacuum replaces the old one (RPC_SkillEffectAdd
		// stops the old coroutine first).
		playerStateNum[(int)PlayerState.InVacuum] = 1;
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.InVacuum] > 0) {
			playerStateNum[(int)PlayerState.InVacuum] = 0;
			RefreshState();
		}
	}
	/// <summary>
	/// 沉默逻辑
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator SilentStateAdd(SkillEffect se) {
		float effectTime = se.effectTime;
		playerStateNum[(int)PlayerState.Silent]++;
		RefreshState();

		// Interrupts any channelled skill once, then drops the callback.
		if (continueSkillBreakOffCallback != null) {
			continueSkillBreakOffCallback();
		}
		continueSkillBreakOffCallback = null;

		// Only the owning human's skill buttons are silenced, and only if they are not silenced
		// already.
		if (!isRobot && photonView.isMine && !PlayerButtonEventReg.instance.inSilence) {
			DebugGame.Log("被敌人命中...沉默中...", DebugColor.Yellow);
			PlayerButtonEventReg.instance.SilenceAllSkill(true);
		}
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.Silent] > 0) {
			playerStateNum[(int)PlayerState.Silent]--;
		}
		// Buttons come back only when the last silence source has ended.
		if (playerStateNum[(int)PlayerState.Silent] == 0) {
			if (!isRobot && photonView.isMine && PlayerButtonEventReg.instance.inSilence) {
				DebugGame.Log("<Color=Yellow>沉默结束...</Color>");
				PlayerButtonEventReg.instance.SilenceAllSkill(false);
			}
		}
		RefreshState();
	}

	/// <summary>
	/// Only the owner changes health; others get it from the stream. Dead players cannot be healed.
	/// A negative value lowers health, which RefreshPPData uses when max health drops.
	/// </summary>
	public void AddBlood(int add) {
		if (!photonView.isMine) {
			return;
		}
		if (health > 0) {
			health = Mathf.Clamp(health + add, 0, ppData.playerMaxHealth);
		}
	}
	/// <summary>
	/// 被攻击时破隐
	/// </summary>
	public void BreakIfInvisible() {
		if (playerStateNum[(int)PlayerState.Invisible] > 0) {
			// Works because InvisibleStateAdd is always started by name.
			StopCoroutine("InvisibleStateAdd");
			playerStateNum[(int)PlayerState.Invisible] = 0;
			photonView.RPC("RPC_RefreshStateUI", PhotonTargets.All, (object)playerStateNum);
		}
	}
	/// <summary>
	/// 被拖拽者调用
	/// </summary>
	/// <param name="se"></param>
	public void HaulStateAddFromOutSide(SkillEffect se) {
		string tempStr = JsonUtility.ToStringForJS(se.ToJson());

		// An active vacuum is ended first and the cleared states are broadcast, then the haul
		// effect is sent to everyone.
		if (playerStateNum[(int)PlayerState.InVacuum] > 0) {
			StopCoroutine("VacuumStateAdd");
			playerStateNum[(int)PlayerState.InVacuum] = 0;
			photonView.RPC("RPC_RefreshStateUI", PhotonTargets.All, (object)playerStateNum);
		}
		photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, tempStr);
	}
	/// <summary>
	/// 拖拽
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator HaulStateAdd(SkillEffect se) {
		// Hauling needs a player who can move, or one held by a vacuum.
		if (CanMove || playerStateNum[(int)PlayerState.InVacuum] > 0) {
			Transform target = RoomDataManager.instance.GetPlayerTransform(se.shoterID);
			Vector3 targetPos = Vector3.zero;
			// Vacuum_3102 drags toward a fixed point carried in the effect; other hauls drag
			// toward the shooter.
			if (se.skillId == (int)SkillId.Vacuum_3102) {
				targetPos = se.targetPos;
			} else {
				targetPos = target.position;
			}

			bool hasWall = false;
			// A wall within 2 units of the target, along the line back toward this player, makes
			// the last step snap onto the target.
			if (Physics.Raycast(new Ray(targetPos, (this.transform.position - targetPos).normalized), 2f, 1 << LayerMask.NameToLayer("Wall"))) {
				hasWall = true;
			}

			// The target is kept at this player's height, so the drag stays horizontal.
			targetPos = new Vector3(targetPos.x, transform.position.y, targetPos.z);
			DebugGame.Log("开启拖拽协程，拖拽targetPos：" + targetPos, DebugColor.Custom_PurplePlus);
			playerStateNum[(int)PlayerState.Haul] = 1;
			RefreshState();
			bool over = false;
			float distance = Vector3.Distance(targetPos, this.transform.position);
			while (targetPos != Vector3.zero && over == false && !HasDead) {
				if (photonView.isMine) {
					Vector3 nextMove = (targetPos - this.transform.position).normalized;
					nextMove.y = 0;
					// The owner moves effectValue units each physics step. For example, 10 units
					// at 0.5 takes about 18 steps to get within 1.
					this.transform.position = this.transform.position + nextMove * (se.effectValue);
				}
				// The drag ends within 1 unit of the target, or when the player dies.
				if (Vector3.Distance(this.transform.position, targetPos) < 1) {
					over = true;
					//若撞墙则直接定位到目标
					if (hasWall) {
						this.transform.position = targetPos;
					}
				}
				yield return new WaitForFixedUpdate();
			}
			if (playerStateNum[(int)PlayerState.Haul] > 0) {
				playerStateNum[(int)PlayerState.Haul] = 0;
				RefreshState();
			}
			DebugGame.Log("结束拖拽协程", DebugColor.Custom_PurplePlus);
		}
		yield return new WaitForFixedUpdate();
	}
	/// <summary>
	/// 无敌状态
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator InvincibleStateAdd(SkillEffect se) {
		DebugGame.Log("开始无敌协程", DebugColor.Yellow);
		playerStateNum[(int)PlayerState.Invincible]++;
		RefreshState();

		// The end time comes from BuffData, so StateBuffCoroutine can extend it while this loop
		// runs.
		while (LaunchManager.instance.gameTimeFloat > GetTargetBuffData(se).buffEndTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.Invincible] > 0) {
			playerStateNum[(int)PlayerState.Invincible]--;
			RefreshState();
		}

		DebugGame.Log("结束无敌协程", DebugColor.Yellow);
	}

	/// <summary>
	/// 不死状态--黑洞无敌
	/// </summary>
	/// <param name="effectTime"></param>
	/// <returns></returns>
	IEnumerator AthanasyStateAdd(float effectTime) {
		// While this state is active, IE_ReceiveDamage keeps health at 1 or more.
		DebugGame.Log("开始不死协程", DebugColor.Yellow);
		playerStateNum[(int)PlayerState.Athanasy]++;
		RefreshState();

		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.Athanasy] > 0) {
			playerStateNum[(int)PlayerState.Athanasy]--;
			RefreshState();
		}

		DebugGame.Log("结束不死协程", DebugColor.Yellow);
	}
	/// <summary>
	/// 免疫Debuff
	/// </summary>
	/// <param name="effectTime"></param>
	/// <returns></returns>
	IEnumerator ImmuneDeBuffStateAdd(float effectTime) {
		// While active, RPC_SkillEffectAdd rejects every type IsDeBuff lists.
		DebugGame.Log("开始免疫debuff协程", DebugColor.Yellow);
		playerStateNum[(int)PlayerState.ImmuneDeBuff]++;
		RefreshState();
		float endTime = Mathf.Clamp(LaunchManager.instance.gameTimeFloat - effectTime, 0, 9999);
		while (LaunchManager.instance.gameTimeFloat > endTime) {
			yield return new WaitForEndOfFrame();
		}
		if (playerStateNum[(int)PlayerState.ImmuneDeBuff] > 0) {
			playerStateNum[(int)PlayerState.ImmuneDeBuff]--;
			RefreshState();

		}
		DebugGame.Log("结束免疫debuff协程", DebugColor.Yellow);
	}
	IEnumerator InJumpStateAdd(float effectTime) {
		DebugGame.Log("开始跳跃协程effectTime="+effectTime, DebugColor.Yellow);
		// Turns off collisions within that physics layer for the jump and turns them back on at
		// the end. The setting is global, so it affects every object on that layer.
		Physics.IgnoreLayerCollision(12, 12, true);
		playerStateNum[(int)PlayerState.InJump] = 1;
		RefreshState();
		// Waits in scaled seconds, not on the game countdown.
		yield return new WaitForSeconds(effectTime);
		if (playerStateNum[(int)PlayerState.InJump] > 0) {
			playerStateNum[(int)PlayerState.InJump] = 0;
			RefreshState();
		}
		Physics.IgnoreLayerCollision(12, 12, false);
	}
	/// <summary>
	/// Shove逻辑
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator ShoveStateAdd(SkillEffect se) {
		DebugGame.Log("开启击退协程，击退距离：" + se.effectValue, DebugColor.Custom_PurplePlus);
		Transform shoter_T = RoomDataManager.instance.GetPlayerTransform(se.shoterID);
		// effectValue is both the distance budget and the speed factor.
		float _distance = se.effectValue;
		playerStateNum[(int)PlayerState.ShoveMove]++;
		RefreshState();
		Vector3 v1 = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		// The push points away from the shooter, flattened to this player's height.
		Vector3 v2 = new Vector3(shoter_T.position.x, this.transform.position.y, shoter_T.position.z);
		Vector3 dirV3 = (v1 - v2);
		WalkingDir_T.rotation = Quaternion.LookRotation(dirV3);
		float SpeedRate = 8f;
		while (_distance > 0 && !HasDead) {
			// The speed factor starts at 8 and eases toward 2 by 10% of the gap each frame (7.4,
			// 6.86, ...). The knockback starts fast and slows down.
			SpeedRate = Mathf.Lerp(SpeedRate, 2.0f, 0.1f);
			Vector3 nextMove = WalkingDir_T.forward * Time.deltaTime * se.effectValue * SpeedRate;
			// Every client spends the distance budget, but only the owner moves, and not while
			// vacuumed.
			_distance -= nextMove.magnitude;
			yield return new WaitForEndOfFrame();
			if (photonView.isMine && playerStateNum[(int)PlayerState.InVacuum] <= 0) {
				playController.Move(nextMove);
			}
		}
		if (playerStateNum[(int)PlayerState.ShoveMove] > 0) {
			playerStateNum[(int)PlayerState.ShoveMove]--;
			RefreshState();
		}
		DebugGame.Log("停止击退协程", DebugColor.Custom_PurplePlus);
	}
	/// <summary>
	/// 冲刺状态逻辑
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	IEnumerator SprintStateAdd(SkillEffect se) {
		Physics.IgnoreLayerCollision(12, 12, true);
		DebugGame.Log("开启冲刺协程，冲刺时间：" + se.effectTime, DebugColor.Custom_PurplePlus);
		float st = Time.realtimeSinceStartup;
		float effectTime = se.effectTime;
		float speedRate = se.effectValue;
		// A flag, so a new sprint replaces the old one.
		playerStateNum[(int)PlayerState.Sprint] = 1;
		RefreshState();
		do {
			if (photonView.isMine) {
				// The owner moves effectValue units per second along WalkingDir_T. The do-while
				// makes at least one step even with zero duration.
				Vector3 nextMove = WalkingDir_T.forward * Time.deltaTime * se.effectValue;
				playController.Move(nextMove);
				playerAni.transform.rotation = WalkingDir_T.rotation;
			}
			effectTime -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		} while (effectTime >= 0);
		if (playerStateNum[(int)PlayerState.Sprint] > 0) {
			playerStateNum[(int)PlayerState.Sprint] = 0;
			RefreshState();
		}
		float et = Time.realtimeSinceStartup - st;
		DebugGame.Log("实际使用时间：" + et, DebugColor.Custom_PurplePlus);
		Physics.IgnoreLayerCollision(12, 12, false);
	}

	/// <summary>
	/// Warlock-mode knockback, sent by OnDamage with the accumulated thrust in effectValue.
	/// </summary>
	IEnumerator ShoveNewAdd(SkillEffect se) {
		RefSkillInfo _skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(se.skillId);
		if (_skillInfo == null) {
			yield return null;
		} else {
			// Duration is a base value plus 0.05 s per point of accumulated thrust. For example, a
			// base of 0.3 and 10 thrust gives 0.8 s.
			float _time = MyGameManager.Instance.playerNewShoveValue + (se.effectValue) * 0.05f;
			if (playerStateNum[(int)PlayerState.ShoveMove] == 0) {
				playerStateNum[(int)PlayerState.ShoveMove] = 1;
			}
			// One shove effect per player. A new shove only resets its lifetime, and the pool
			// callback clears the reference when it is recycled.
			if (newShoveEffectPoolTick == null) {
				newShoveEffectPoolTick = WeaponPool.instance.GetHitGO(HitPoolType.SKILL_SHOVE_EFFECT).GetComponent<HitPoolTick>();
				newShoveEffectPoolTick.transform.SetParent(effectObj.transform);
				newShoveEffectPoolTick.transform.localScale = Vector3.one;
				newShoveEffectPoolTick.GetComponent<EffectSystem>().fromPC = this;
				newShoveEffectPoolTick.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
				newShoveEffectPoolTick.transform.rotation = this.playerAni.transform.rotation;
				newShoveEffectPoolTick.GetComponent<HitPoolTick>().SetDelegate(() => { newShoveEffectPoolTick = null; });
				newShoveEffectPoolTick.GetComponent<HitPoolTick>().DestorySelf(_time);
			} else {
				newShoveEffectPoolTick.GetComponent<HitPoolTick>().DestorySelf(_time);
			}
			PlayerCtrl shoter_T = RoomDataManager.instance.GetPlayerCtrl(se.shoterID);
			Vector3 v1 = new Vector3(this.transform.position.x, 0, this.transform.position.z);
			Vector3 v2 = new Vector3(shoter_T.transform.position.x, 0, shoter_T.transform.position.z);
			Vector3 dirV3 = (v1 - v2);
			// Pushes horizontally away from the shooter.
			WalkingDir_T.rotation = Quaternion.LookRotation(dirV3);
			//使用时间
			while (_time > 0 && !HasDead) {
				_time -= Time.deltaTime;
				// Both factors are set again each frame, so lerpRate is always 3.7 when used. The
				// speed is Thrust * 2 * 3 * 3.7, about 22.2 * Thrust per second.
				float adjustPower = 3f;
				float lerpRate = 4f;
				if (photonView.isMine && playerStateNum[(int)PlayerState.InVacuum] <= 0) {
					lerpRate = Mathf.Lerp(lerpRate, 1.0f, 0.1f);
					Vector3 nextMove = WalkingDir_T.forward * Time.deltaTime * (_skillInfo.Thrust) * 2f * adjustPower * lerpRate;
					nextMove = new Vector3(nextMove.x, 0, nextMove.z);
					playController.Move(nextMove);
				}
				yield return new WaitForEndOfFrame();
			}
			// Clears ShoveMove directly, not by counter.
			playerStateNum[(int)PlayerState.ShoveMove] = 0;
		}
	}
	/// <summary>
	/// Only waits a frame. RPC_FaceShow restarts it by name so repeated emotes restart cleanly.
	/// </summary>
	IEnumerator FaceShow(string iconStr) {
		yield return new WaitForEndOfFrame();
	}
	#endregion

	#region OutSide Method
	#region 攻击动作触发逻辑
	IEnumerator StopAttack() {
		yield return new WaitForSeconds(0.4f);
		playerAni.SetInteger("SkillNum", 0);
		photonView.RPC("RPC_RunTrigger", PhotonTargets.All);
		if (photonView.isMine) {
			isAttack = false;
		}
	}
	//设置冰冻状态
	public void SetFreezeState(float effectTime) {
		StartCoroutine("FreezeStateAdd", effectTime);
	}
	//动作触发
	public void BeginAttackAni(int _skillId) {
		RefSkillInfo _skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_skillId);
		if (_skillInfo != null) {
			// The skill table decides whether the player is rooted while the attack plays.
			isAttack = _skillInfo.skillDoNotMoveWhenAttack; //攻击后不能移动
			playerAni.SetInteger("SkillNum", _skillInfo.skillAniNum);
			photonView.RPC("RPC_AttackTrigger", PhotonTargets.All);
			// Channelled skills keep the attack pose for their whole duration; others for the
			// attack delay.
			if (_skillId == (int)SkillId.SilentAttack_1005 || _skillId == (int)SkillId.Sword_2008) {
				//持续性技能
				StartCoroutine(StopAttackAni(_skillInfo.skillContinueTime));
			} else {
				StartCoroutine(StopAttackAni(_skillInfo.skillAttackDelayTimes));
			}
		} else {
            DebugGame.LogError("未获得技能配置参数：_skillId=" + _skillId);
		}

	}

	/// <summary>
	/// In animation test mode, every skill uses one fixed delay.
	/// </summary>
	IEnumerator StopAttackAni(float delayTime) {
		if (LaunchManager.instance.inAniTestMode) {
			delayTime = LaunchManager.instance.testModeAniDelayTime;
		}
		yield return new WaitForSeconds(delayTime);
		playerAni.SetInteger("SkillNum", 0);
		photonView.RPC("RPC_RunTrigger", PhotonTargets.All);
		if (photonView.isMine) {
			isAttack = false;
		}
	}
	#endregion

	#region 受击特效
	public void CreateOneHitEffect(Vector3 pos, HitPoolType hpType, int fromplayerID = 0) {
		// Invincible players show no hit effects at all.
		if (playerStateNum[(int)PlayerState.Invincible] > 0 || playerStateNum[(int)PlayerState.RebornInvincible] > 0) {
			return;
		}
		GameObject hitGO = WeaponPool.instance.GetHitGO(hpType);
		// The shot point's height above the root, so effects parented to the player sit at that
		// height.
		Vector3 adjustV3 = new Vector3(0, bulletShotPoint_T.position.y - transform.position.y, 0);
		// Effects recycle after 1 s unless a case sets another delay.
		float autoDesDelay = 1f;
		switch (hpType) {
		case HitPoolType.Chronosphere:
			hitGO.transform.SetParent(effectStay_T);
			hitGO.transform.localScale = Vector3.one;
			// Placed in the world, 1 unit below the given point, not on the player.
			hitGO.transform.position = pos + new Vector3(0, -1f, 0);
			break;
		case HitPoolType.SKILL_ID_2001:
		case HitPoolType.SKILL_ID_1005:
		case HitPoolType.SKILL_ID_0011:
		case HitPoolType.SKILL_ID_2003:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one * 2f;
			hitGO.transform.localPosition = adjustV3;
			break;
		case HitPoolType.SKILL_ID_4005:
		case HitPoolType.SKILL_ID_4007:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3;
			autoDesDelay = 1;
			break;
		case HitPoolType.SKILL_ID_80003:
		case HitPoolType.SKILL_ID_7002:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3;
			autoDesDelay = 2;
			break;
		case HitPoolType.SKILL_ID_80004_Speed:
		case HitPoolType.SKILL_ID_80004_Blood:
		case HitPoolType.SKILL_ID_80004_Attack:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3 + new Vector3(0, -.5f, 0);
			autoDesDelay = 3;
			break;
		case HitPoolType.SKILL_ID_80006:
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.SetParent(this.effectObj.transform);
			hitGO.transform.localPosition = adjustV3;
			autoDesDelay = 5;
			break;
		case HitPoolType.SKILL_ID_80008:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3;
			autoDesDelay = 2;
			break;
		case HitPoolType.SKILL_ID_80009:
		case HitPoolType.SKILL_ID_80005:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3 + new Vector3(0, 1, 0);
			autoDesDelay = 3f;
			break;
		// After 1.5 s this effect moves to the effect root, so it stays where the player was.
		case HitPoolType.SKILL_ID_7005:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3 + new Vector3(0, 0.5f, 0);
			//延迟脱离玩家，留在场景中
			hitGO.GetComponent<HitPoolTick>().OutParentRootDelay(1.5f, effectStay_T);
			autoDesDelay = 3.7f;
			break;
		case HitPoolType.HIT_EFFECT_NONE:
			hitGO.transform.SetParent(effectStay_T);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.position = pos;
			break;
		case HitPoolType.SKILL_ID_4004:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one * 3f;
			hitGO.transform.localPosition = adjustV3;
			break;
		case HitPoolType.SKILL_ID_4001:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one * 7;
			hitGO.transform.localPosition = adjustV3;
			break;
		case HitPoolType.SKILL_ID_0009:
		case HitPoolType.SKILL_ID_4003_1:
		case HitPoolType.SKILL_ID_4003_2:
		case HitPoolType.SKILL_ID_3005:
		case HitPoolType.SKILL_ID_2002:
		case HitPoolType.SKILL_ID_6010:
		case HitPoolType.SKILL_ID_4002:
		case HitPoolType.SKILL_ID_6009:
		case HitPoolType.SKILL_ID_6001:
		case HitPoolType.SKILL_ID_7001:
		case HitPoolType.SKILL_ID_3101:
		case HitPoolType.SKILL_ID_7004:
		case HitPoolType.SKILL_ID_3103:
		case HitPoolType.SKILL_ID_9007:
		case HitPoolType.SKILL_ID_1101:
		case HitPoolType.SKILL_ID_6108_1:
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3;
			break;
		// Recycled at once; it only serves as a marker.
		case HitPoolType.SKILL_ID_2008:
			//仅作为标记存在，直接回收
			hitGO.GetComponent<HitPoolTick>().DestorySelf(0);
			break;

		case HitPoolType.CaptureTowerLight:
			DebugGame.Log("CaptureTowerLight");
			autoDesDelay = 2.0f;
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.SetParent(effectStay_T);
			hitGO.transform.position = pos;
			break;
		default:
			DebugGame.Log("调用了未定义的受击特效" + hpType.ToString(), DebugColor.Red);
			hitGO.transform.SetParent(this.transform);
			hitGO.transform.localScale = Vector3.one;
			hitGO.transform.localPosition = adjustV3;
			break;
		}
		// Every pooled effect must carry HitPoolTick, or it is never recycled.
		if (hitGO.GetComponent<HitPoolTick>() != null) {
			hitGO.GetComponent<HitPoolTick>().DestorySelf(autoDesDelay);
		} else {
			DebugGame.LogError("未使用对象池对象请检查");
		}
	}
	#endregion
	//攻击特效
	public GameObject CreateOneAttackEffect(AttackPoolType apType, Vector3 pos, float stayTime) {
		// Other clients create no attack visuals for an invisible player, except the 4002 effect,
		// and return null. Callers must allow for that.
		if (!photonView.isMine && IsInvisible && apType != AttackPoolType.ATK_SKILL_ID_4002) {
			return null;
		}
		DebugGame.Log("stayTime=" + stayTime);
		GameObject atkGO = WeaponPool.instance.GetAttackGO(apType);
		switch (apType) {
		case AttackPoolType.ATK_SKILL_ID_2001:
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.localScale = Vector3.one * 3;
			atkGO.transform.position = pos;
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_1001:
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.localScale = Vector3.one * 3;
			atkGO.transform.position = pos - new Vector3(0, 0, 0);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_6002:
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.position = new Vector3(pos.x, bulletShotPoint_T.position.y, pos.z);
			atkGO.transform.rotation = playerAni.transform.rotation;
			// Also spawns the 6002 collector on the player for 0.8 s.
			GameObject collectorGO = WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_6002);
			collectorGO.transform.SetParent(this.transform);
			collectorGO.transform.localScale = Vector3.one;
			collectorGO.transform.position = new Vector3(pos.x, bulletShotPoint_T.position.y, pos.z);
			collectorGO.GetComponent<PoolTick>().DestorySelf(0.8f);
			break;
		case AttackPoolType.ATK_SKILL_ID_6003:
			atkGO.transform.SetParent(effectObj.transform);
			atkGO.transform.localScale = Vector3.one;
			float yy = 0.02f;
			atkGO.transform.position = new Vector3(this.transform.position.x, yy, this.transform.position.z);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_4002:
			atkGO.transform.SetParent(this.transform);
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
			break;
		case AttackPoolType.ATK_SKILL_ID_3003:
			atkGO.transform.SetParent(effectObj.transform);
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
			break;
		case AttackPoolType.ATK_SKILL_ID_4004:
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(playerAni.transform);
			atkGO.transform.position = bulletShotPoint_T.position;
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_6006:
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(effectObjInPlayerAni.transform);
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_2101:
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.localScale = Vector3.one;
			// Kept so Remove_Skill_2101Buff can recycle this effect early.
			Skill2101_EffectPoolTick = atkGO.GetComponent<AttackPoolTick>();
			atkGO.transform.position = pos - new Vector3(0, 0.6f, 0);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_6105:
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(effectObjInPlayerAni.transform);
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y + 0.4f, this.transform.position.z);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_6102_1:
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y - 0.5f, this.transform.position.z);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		case AttackPoolType.ATK_SKILL_ID_6102_2:
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		// Faces the effect along the flat direction from the local player to the camera.
		case AttackPoolType.ATK_SKILL_ID_3104:
			//自身点击对准点的向量
			Vector3 worldResult = Camera.main.transform.position;
			worldResult.y = 0;
			Vector3 pos2 = LocalPlayerInstance.transform.position;
			pos2.y = 0;
			Vector3 aimDir = worldResult - pos2;
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(effectObj.transform);
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
			atkGO.transform.rotation = Quaternion.LookRotation(aimDir);
			break;
		case AttackPoolType.ATK_SKILL_ID_80007:
		case AttackPoolType.ATK_SKILL_ID_80001:
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.SetParent(effectObj.transform);
			atkGO.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y - 0.5f, this.transform.position.z);
			break;
		default:
			atkGO.transform.SetParent(effectStay_T);
			atkGO.transform.localScale = Vector3.one;
			atkGO.transform.position = pos;
			atkGO.transform.rotation = playerAni.transform.rotation;
			break;
		}
		// The effect lives for stayTime seconds before returning to the pool.
		if (atkGO.GetComponent<AttackPoolTick>() != null) {
			atkGO.GetComponent<AttackPoolTick>().DestorySelf(stayTime);
		} else {
			DebugGame.LogError("未使用对象池对象请检查");
		}
		return atkGO;
	}

	/// <summary>
	/// Places a pooled object relative to parent with this player's rotation. A stayTime of 0 or
	/// less leaves recycling to the caller.
	/// </summary>
	public GameObject CreateOneObj(GameObject obj, Transform parent, float stayTime,
	                               Vector3 adjustV3, Vector3 bornV3, float adjustScaleRate = 1) {
		obj.transform.SetParent(parent);
		obj.transform.localScale = Vector3.one * adjustScaleRate;
		obj.transform.position = bornV3 + adjustV3;

		obj.transform.rotation = this.transform.rotation;
		if (stayTime > 0) {
			if (obj.GetComponent<PoolTick>() != null) {
				obj.GetComponent<PoolTick>().DestorySelf(stayTime);
			} else if (obj.GetComponent<AttackPoolTick>() != null) {
				obj.GetComponent<AttackPoolTick>().DestorySelf(stayTime);
			} else {
				DebugGame.LogError("未使用对象池对象请检查");
			}
		}
		return obj;
	}
	#endregion

	#region 技能Buff配置调用

	/// <summary>
	/// Builds the effects a skill applies from its table row. The buff ids and their target, value,
	/// count, interval and time lists are '|'-separated and matched by position; a list shorter
	/// than the id list leaves that field at its default.
	/// </summary>
	public List<SkillEffect> GetSelfSkillEffectList(int _skillId) {
		RefSkillInfo _skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_skillId);
		List<SkillEffect> list = new List<SkillEffect>();
		//避免无法查询
		if (_skillId == (int)SkillId.Sprint_80009) {
			// Returns no effects for the 80009 sprint.
			return list;
		}
		if (!string.IsNullOrEmpty(_skillInfo.skillBuffEffectList)) {
			string[] skillBuffStrArr = new string[0];
			string[] skillBuffTargetArr = new string[0];
			string[] skillBuffEffectValueArr = new string[0];
			string[] skillBuffEffectCountArr = new string[0];
			string[] skillBuffEffectIntervalArr = new string[0];
			string[] skillBuffEffectTimeArr = new string[0];
			if (_skillInfo.skillBuffEffectList != null) {
				skillBuffStrArr = _skillInfo.skillBuffEffectList.Split('|');
			}
			if (_skillInfo.skillBuffTarget != null) {
				skillBuffTargetArr = _skillInfo.skillBuffTarget.Split('|');
			}
			if (_skillInfo.skillBuffEffectValue != null) {
				skillBuffEffectValueArr = _skillInfo.skillBuffEffectValue.Split('|');
			}
			if (_skillInfo.skillBuffEffectCount != null) {
				skillBuffEffectCountArr = _skillInfo.skillBuffEffectCount.Split('|');
			}
			if (_skillInfo.skillBuffEffectInterval != null) {
				skillBuffEffectIntervalArr = _skillInfo.skillBuffEffectInterval.Split('|');
			}
			if (_skillInfo.skillBuffEffectTime != null) {
				skillBuffEffectTimeArr = _skillInfo.skillBuffEffectTime.Split('|');
			}
			for (int i = 0; i < skillBuffStrArr.Length; i++) {
				int buffId = Convert.ToInt32(skillBuffStrArr[i]);
				RefSkillBuff refSkillBuff = BaseRefDataSingleton<RefSkillBuffList>.Instance.GetRefSkillBuffById(buffId);
				// Buff ids that are not in the buff table are skipped.
				if (refSkillBuff == null) {
					continue;
				}
				SkillEffect skillEffect = new SkillEffect();
				skillEffect.skillId = _skillId;
				skillEffect.effectType = refSkillBuff.buffType;
				// For example, ids "11|12" with values "0.3" give a value only to the first
				// effect.
				if (skillBuffEffectValueArr.Length > i) {
					skillEffect.effectValue = float.Parse(skillBuffEffectValueArr[i]);
				}
				if (skillBuffTargetArr.Length > i) {
					skillEffect.buffTarget = int.Parse(skillBuffTargetArr[i]);
				}
				if (skillBuffEffectCountArr.Length > i) {
					skillEffect.effectCount = Convert.ToInt32(skillBuffEffectCountArr[i]);
				}
				if (skillBuffEffectIntervalArr.Length > i) {
					skillEffect.effectInterval = float.Parse(skillBuffEffectIntervalArr[i]);
				}
				if (skillBuffEffectTimeArr.Length > i) {
					skillEffect.effectTime = float.Parse(skillBuffEffectTimeArr[i]);
				}
				list.Add(skillEffect);
			}
		}
		return list;
	}
	#endregion
	#region Method For Bullet Being Destroy
	/// <summary>
	/// 通知子弹销毁
	/// </summary>
	public void DestroyBullet(int skillid, long tempid, int hittimes) {
		// Removes the projectile from this client's list and records its final hit count. The
		// projectile itself is not destroyed here.
		if (bulletDic.ContainsKey(skillid)) {
			SkillSystem needRemove = null;
			foreach (SkillSystem ss in bulletDic[skillid]) {
				if (ss.SSP.instanceID == tempid) {
					bulletDic[skillid].Remove(ss);
					needRemove = ss;
					break;
				}
			}
			if (needRemove != null) {
				needRemove.SSP.hitTimes = hittimes;
			} else {
				DebugGame.Log("自行销毁收到无效tempid = " + tempid, DebugColor.Red);
			}
		} else {
			DebugGame.Log("自行销毁收到无效skillid = " + skillid, DebugColor.Red);
		}
	}
	#endregion
	/// <summary>
	/// 状态检测
	/// </summary>
	/// <param name="seList"></param>
	public void SkillEffectSelfCheck(List<SkillEffect> seList) {
		// Only the owner applies its own effects, so each one is broadcast once.
		if (!photonView.isMine) {
			return;
		}
		if (seList.Count > 0) {
			for (int m = 0; m < seList.Count; m++) {
				//施加给其他玩家的效果不在此处理
				if (seList[m].buffTarget == (int)BeInfluDestType.Player) {
					// Effects for other players are applied through OnDamage.
					continue;
				}
				// Self-targeted effects go to all clients through RPC_SkillEffectAdd.
				switch (seList[m].effectType) {
				case SkillEffectType.EffectSelfSpeed:
				case SkillEffectType.Invincible:
				case SkillEffectType.Invisible:
				case SkillEffectType.Reflect:
				case SkillEffectType.SuperReflect:
				case SkillEffectType.Sprint:
				case SkillEffectType.SelfIgnition:
				case SkillEffectType.Jump:
				case SkillEffectType.DamageReduction:
				case SkillEffectType.STOP:
				case SkillEffectType.RecoverHP:
				case SkillEffectType.Athanasy:
				case SkillEffectType.ImmuneDeBuff:
				case SkillEffectType.Vacuum: {
					DebugGame.Log("技能特效施加seList[m].effectType=" + seList[m].effectType.ToString());
					SkillEffect newSE = seList[m];
					string skillEffectStr = JsonUtility.ToStringForJS(newSE.ToJson());
					photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, skillEffectStr);
					break;
				}
				// Handled locally; RemoveSelfDeBuff broadcasts the cleared states itself.
				case SkillEffectType.RemoveDeBuff: {
					//清除debuff属性
					RemoveSelfDeBuff();
					break;
				}
				default:
					break;
				}
			}
		}
	}

	public void PlayerFreezeShow(bool isFreeze) {
		if (isFreeze) {
			smRender.material = freezeMaterial;
		} else {
			smRender.material = normalMaterial;
		}
	}
	/// <summary>
	/// Local visibility for this player alone. Invisible players are shown as translucent to their
	/// owner, teammates or when forced by useMaterial; otherwise the body, bar and buff visuals are
	/// hidden.
	/// </summary>
	public void PlayerInvisibleShow(bool isInvisible, bool useMaterial = false) {
		if (health <= 0) {
			return;
		}
		if (isInvisible) {
			//隐身状态自己和队友可见
			if ((photonView.isMine && !isRobot) || (useMaterial || SideID == LocalPlayerInstance.SideID)) {
				_hp.Active(true);
				SetBuffObjActive(true);
				smRender.material = InvisibleMaterial;
			} else {
				_hp.Active(false);
				SetBuffObjActive(false);
				smRender.enabled = false;
			}
		} else {
			_hp.Active(true);
			SetBuffObjActive(true);
			if ((photonView.isMine && !isRobot) || useMaterial) {
				if (AreaNumber <= 0) {
					//处理减速状态保留冰冻材质，直到冰冻解除
					if (playerStateNum[(int)PlayerState.BeFreeze] <= 0) {
						// Keeps the freeze material until the freeze ends.
						smRender.material = normalMaterial;
					}
				} else {
					//如果有透明状态，则设置透明视野效果
					smRender.material = InvisibleMaterial;

				}
			} else {
				// On other clients, a player in a bush is drawn translucent.
				smRender.enabled = true;
				if (AreaNumber > 0) {
					smRender.material = InvisibleMaterial;
				}
			}
		}
	}
	/// <summary>
	/// 受击通知
	/// </summary>
	public void PlayerHurtShow() {
		StartCoroutine(HurtShow());
	}
	/// <summary>
	/// 受击Show
	/// </summary>
	/// <returns></returns>
	IEnumerator HurtShow() {
		// A hidden body means this client could not see the player. Being hit clears invisibility,
		// and RefreshState makes the player visible again.
		if (!smRender.enabled) {
			//打断隐形
			playerStateNum[(int)PlayerState.Invisible] = 0;
			RefreshState();
		} else {
			// Shows the hurt material for 0.3 s, then RefreshState restores the normal look.
			playerAni.SetTrigger("Hit");
			RefreshState(true);
		}
		if (photonView.isMine && !isRobot) {
			FollowTarget.instance.ShakeCamera();
		}
		yield return new WaitForSeconds(0.3f);
		RefreshState();
	}

	/// <summary>
	/// Sets health to an absolute value. Like the other IE_ coroutines, it waits until setup is
	/// done, so early RPCs are not lost.
	/// </summary>
	IEnumerator IE_ChangeHP(int _hp, int shoterID) {
		while (!InitDown) {
			yield return new WaitForEndOfFrame();
		}
		if (!HasDead) {
			health = _hp;
			// A player hit records the killer and server time. A later hit with id 0 (lava) clears
			// the killer only if the record is over 5 s old. For example, hit at 100 then lava at
			// 103 keeps the killer; lava at 106 clears it.
			if (shoterID > 0) {
				ppData.wasKilledby_ID = shoterID;
				ppData.wasKilledTime = MgrLogin.Instance.serverTime;
			} else if (ppData.wasKilledby_ID > 0 && (ppData.wasKilledTime + 5 < MgrLogin.Instance.serverTime)) {
				ppData.wasKilledby_ID = shoterID;
			}
			// Death runs on every client: states go to Normal first so visuals reset, then
			// OnDeath.
			if (_hp == 0) {
				RefreshPlayerStateTo(PlayerState.Normal);
				RefreshState();
				//本地被杀
				OnDeath();
				// In Warlock battles, the killer gains a level, broadcast by RPC.
				if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.Warlock) {
					if (ppData.wasKilledby_ID > 0) {
						PlayerCtrl shoterPC = RoomDataManager.instance.GetPlayerCtrl(ppData.wasKilledby_ID);
						if (shoterPC != null) {
							byte tempLevel = (byte)(shoterPC.ppData.Level + 1);
							shoterPC.photonView.RPC("RPC_RefreshLevel", PhotonTargets.All, tempLevel);
						}
					}
				}
				// Death UI, sounds and respawn prompts run only on the owner. A human outside
				// Warlock respawns through MyGameManager's death callback.
				if (photonView.isMine) {
					//非机器人调用表现
					if (!isRobot) {
						MyGameManager.Instance.transform.GetComponent<RoomDataManager>().OnDeath(this.PlayerID);
						if (LocalPlayerInstance.PlayerID == this.PlayerID) {
							if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
								//单机模式需等待提示框关闭或到时间再显示重生提示框
								MyGameManager.Instance.Death(OnReborn);
							}
						}
						MgrMusic.Instance.SoundAllPause();
						MgrMusic.Instance.SoundPlayShot((int)ConfigSoundID.Tips8, 1);
					} else {
						MyGameManager.Instance.transform.GetComponent<RoomDataManager>().OnRobotDeath(this.PlayerID);
					}
				}
				// The game mode is told of every death on every client.
				GameModeManager.Instance.GameMode.Notify.broadcast<int>((ushort)ModeMsg.PlayerDie, ppData.PlayerID);
			}
		}
	}

	IEnumerator IE_ReceiveDamage(int _damage, int shoterID) {
		while (!InitDown) {
			yield return new WaitForEndOfFrame();
		}
		// Subtracts damage, keeping health within 0..max.
		if (!HasDead && health > 0) {
			health = Mathf.Clamp(health - _damage, 0, ppData.playerMaxHealth);
			// The Athanasy state keeps the player at no less than 1 health.
			if (playerStateNum[(int)PlayerState.Athanasy] > 0) {
				health = Mathf.Clamp(health, 1, ppData.playerMaxHealth);
			}
			if (shoterID > 0) {
				ppData.wasKilledby_ID = shoterID;
				ppData.wasKilledTime = MgrLogin.Instance.serverTime;
			} else if (ppData.wasKilledby_ID > 0 && (ppData.wasKilledTime + 5 < MgrLogin.Instance.serverTime)) {
				ppData.wasKilledby_ID = shoterID;
			}
			if (health == 0) {
				RefreshPlayerStateTo(PlayerState.Normal);
				RefreshState();
				//本地被杀
				OnDeath();
				if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.Warlock) {
					if (ppData.wasKilledby_ID > 0) {
						PlayerCtrl shoterPC = RoomDataManager.instance.GetPlayerCtrl(ppData.wasKilledby_ID);
						if (shoterPC != null) {
							byte tempLevel = (byte)(shoterPC.ppData.Level + 1);
							shoterPC.photonView.RPC("RPC_RefreshLevel", PhotonTargets.All, tempLevel);
						}
					}
				}
				if (photonView.isMine) {
					//非机器人调用表现
					if (!isRobot) {
						MyGameManager.Instance.transform.GetComponent<RoomDataManager>().OnDeath(this.PlayerID);
						if (LocalPlayerInstance.PlayerID == this.PlayerID) {
							if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
								//单机模式需等待提示框关闭或到时间再显示重生提示框
								MyGameManager.Instance.Death(OnReborn);
							}
						}
						MgrMusic.Instance.SoundAllPause();
						MgrMusic.Instance.SoundPlayShot((int)ConfigSoundID.Tips8, 1);
					} else {
						MyGameManager.Instance.transform.GetComponent<RoomDataManager>().OnRobotDeath(this.PlayerID);
					}
				}
				GameModeManager.Instance.GameMode.Notify.broadcast<int>((ushort)ModeMsg.PlayerDie, ppData.PlayerID);
			}
		}
	}
	/// <summary>
	/// Waits for setup like the other health coroutines; AddBlood then heals on the owner only.
	/// </summary>
	IEnumerator IE_AddHP(int _hp, int shoterID) {
		while (!InitDown) {
			yield return new WaitForEndOfFrame();
		}
		AddBlood(_hp);
	}

	/// <summary>
	/// Brings visuals up to date with playerStateNum. It refreshes bush visibility, creates or
	/// recycles the silence and slow effects, pauses the animator for freeze and vacuum, and picks
	/// a material: freeze first, then hurt, then invisible, then area visibility.
	/// </summary>
	public void RefreshState(bool beAttack = false) {
		string effRetu = string.Empty;
		ChangeAreaView();
		if (playerStateNum[(int)PlayerState.RebornInvincible] > 0) {
			effRetu += "\n[重生无敌中]";
		}
		if (playerStateNum[(int)PlayerState.Invincible] > 0) {
			effRetu += "\n[无敌中]";
		}
		if (playerStateNum[(int)PlayerState.ShoveMove] > 0) {
			effRetu += "\n[被击退中]";
		}
		if (playerStateNum[(int)PlayerState.Reflect] > 0) {
			effRetu += "\n[反弹指向技能中]";
		}
		if (playerStateNum[(int)PlayerState.Silent] > 0) {
			Delay_Hero_Silent();
		} else {
			if (silentEffectPoolTick != null) {
				silentEffectPoolTick.DestorySelf(0);
				silentEffectPoolTick = null;
			}
		}
		if (playerStateNum[(int)PlayerState.InEffectSpeedDown] > 0) {
			Delay_Hero_Deceleration();
		} else {
			if (decelerationEffectPoolTick != null) {
				decelerationEffectPoolTick.DestorySelf(0);
				decelerationEffectPoolTick = null;
			}
		}
		// Freeze and vacuum stop the animation. It resumes at normal speed only if it was fully
		// stopped.
		if (playerStateNum[(int)PlayerState.InVacuum] > 0 || playerStateNum[(int)PlayerState.BeFreeze] > 0) {
			playerAni.speed = 0;
		} else {
			if (playerAni.speed == 0) {
				playerAni.speed = 1;
			}
		}
		if (playerStateNum[(int)PlayerState.BeFreeze] > 0) {
			effRetu += "\n[冰冻中]";
			PlayerFreezeShow(true);
		} else {
			PlayerFreezeShow(false);
			if (beAttack) {
				smRender.material = _hurtMaterial;
			} else {
				if (playerStateNum[(int)PlayerState.Invisible] > 0) {
					HideBody(true);
				} else {
					if (LocalPlayerInstance != null) {
						int selfAreaNum = LocalPlayerInstance.AreaNumber;
						// The body is shown normally when this player is in the local player's
						// area or in no area; otherwise the area rules set earlier stay.
						if (AreaNumber == selfAreaNum || (AreaNumber != selfAreaNum && AreaNumber == 0)) {
							HideBody(false);
						}
					}
				}
			}
		}
	}

	#region BuffEffect Controll

	public void SetBuffObjActive(bool isActive) {
		// Toggles the first grandchild under each child of the two effect roots, which is where
		// the buff effects attach.
		for (int i = effectObj.transform.childCount, n = 0; n < i; n++) {
			if (effectObj.transform.GetChild(n).childCount > 0) {
				Transform tempT = effectObj.transform.GetChild(n).GetChild(0);
				if (tempT != null) {
					tempT.gameObject.SetActive(isActive);
				}
			}
		}
		for (int i = effectObjInPlayerAni.transform.childCount, n = 0; n < i; n++) {
			if (effectObjInPlayerAni.transform.GetChild(n).childCount > 0) {
				Transform tempT = effectObjInPlayerAni.transform.GetChild(n).GetChild(0);
				if (tempT != null) {
					tempT.gameObject.SetActive(isActive);
				}
			}
		}
	}
	HitPoolTick decelerationEffectPoolTick;
	AttackPoolTick Skill2101_EffectPoolTick;
	/// <summary>
	/// Creates the slow effect only once; RefreshState recycles it when the slow ends.
	/// </summary>
	private void Delay_Hero_Deceleration() {
		if (decelerationEffectPoolTick == null) {
			DebugGame.Log("附加了一个减速Buff！");
			decelerationEffectPoolTick = WeaponPool.instance.GetHitGO(HitPoolType.HERO_DECELERATION).GetComponent<HitPoolTick>();
			decelerationEffectPoolTick.transform.SetParent(effectObj.transform);
			decelerationEffectPoolTick.transform.localScale = Vector3.one;
			decelerationEffectPoolTick.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y, this.transform.position.z);
			decelerationEffectPoolTick.transform.rotation = playerAni.transform.rotation;
		}
	}
	HitPoolTick silentEffectPoolTick;
	HitPoolTick newShoveEffectPoolTick;
	/// <summary>
	/// Creates the silence effect only once; it floats 0.75 above the shot point.
	/// </summary>
	private void Delay_Hero_Silent() {
		if (silentEffectPoolTick == null) {
			DebugGame.Log("附加了一个沉默Buff！");
			silentEffectPoolTick = WeaponPool.instance.GetHitGO(HitPoolType.HERO_SILENT).GetComponent<HitPoolTick>();
			silentEffectPoolTick.transform.SetParent(effectObj.transform);
			silentEffectPoolTick.transform.localScale = Vector3.one;
			silentEffectPoolTick.transform.position = new Vector3(this.transform.position.x, bulletShotPoint_T.position.y + 0.75f, this.transform.position.z);
			silentEffectPoolTick.transform.rotation = playerAni.transform.rotation;
		}
	}
	#endregion
	//隐藏身体
	public void HideBody(bool needHide) {
		PlayerInvisibleShow(needHide);
	}
	/// <summary>
	/// 玩家进草丛时候调用
	/// </summary>
	/// <param name="targetArea"></param>
	/// <param name="isEnter"></param>
	public void PlayerChangeArea(int targetArea, bool isEnter = true) {
		// Entering adds this player to the area's counts on every teammate's instance; leaving
		// takes them off. The area is left only when this player's own count reaches 0, so
		// overlapping triggers of one area (count 2, then 1) keep AreaNumber.
		List<PlayerCtrl> teammateList = RoomDataManager.instance.GetTeamPlayerCtrl(SideID);
		if (isEnter) {
			playerAreaNumArray[targetArea]++;
			//记录队伍所在草丛
			if (teammateList.Count > 0) {
				foreach (PlayerCtrl tempPC in teammateList) {
					if (!tempPC.teammateAreaNumArray.ContainsKey(targetArea)) {
						tempPC.teammateAreaNumArray.Add(targetArea, 1);
					} else {
						tempPC.teammateAreaNumArray[targetArea]++;
					}
				}
			}
			AreaNumber = targetArea;
			DebugGame.Log("<Color=Cyan>进入单个草丛：" + targetArea + "</Color>");
		} else {
			DebugGame.Log("<Color=Yellow>走出单个草丛：" + targetArea + "</Color>");
			playerAreaNumArray[targetArea]--;
			if (playerAreaNumArray[targetArea] <= 0) {
				playerAreaNumArray[targetArea] = 0;
				AreaNumber = 0;
			} else {
				AreaNumber = targetArea;
			}
			//还原队伍所在草丛的记录
			if (teammateList.Count > 0) {
				foreach (PlayerCtrl tempPC in teammateList) {
					if (tempPC.teammateAreaNumArray.ContainsKey(targetArea)) {
						tempPC.teammateAreaNumArray[targetArea]--;
						if (tempPC.teammateAreaNumArray[targetArea] == 0) {
							// An area key is removed once no teammate is left in it.
							tempPC.teammateAreaNumArray.Remove(targetArea);
						}
					}
				}
			}
		}
		ChangeAreaView();
	}
	/// <summary>
	/// Smoke areas are a simple set: repeated entries count once, and one exit removes the area.
	/// </summary>
	public void PlayerChangeAreaForFireSmoke(int targetArea, bool isEnter = true) {
		if (isEnter) {
			if (!fireSmokeAreaNumArray.ContainsKey(targetArea)) {
				fireSmokeAreaNumArray.Add(targetArea, 1);
			}
		} else {
			if (fireSmokeAreaNumArray.ContainsKey(targetArea)) {
				fireSmokeAreaNumArray.Remove(targetArea);
			}
		}
		ChangeAreaView();
	}
	private void ChangeAreaView() {
		// Skipped before the room exists and for dead players.
		if (RoomDataManager.instance == null || health <= 0) {
			return;
		}
		//玩家点亮视野时需要调用，刷新自己的可视性
		List<PlayerCtrl> pcList = RoomDataManager.instance.GetTeamPlayerCtrl(SideID);
		// Updates, from the local player's view, every player on this player's side.
		if (pcList.Count > 0) {
			//遍历
			for (int i = 0; i < pcList.Count; i++) {
				PlayerCtrl tempPC = pcList[i];
				if (tempPC != null) {
					if (LocalPlayerInstance == null) {
						continue;
					}
					// The local player always sees itself: translucent in a bush, normal outside.
					if (LocalPlayerInstance.PlayerID == tempPC.PlayerID) {
						PlayerInvisibleShowView(tempPC, tempPC.IsInvisible, (tempPC.AreaNumber > 0), true, true, true);
					} else if (tempPC.AreaNumber == 0) {
						PlayerInvisibleShowView(tempPC, tempPC.IsInvisible, false, false, true, LocalPlayerInstance.SideID == tempPC.SideID);
					} else if (LocalPlayerInstance.teammateAreaNumArray.ContainsKey(tempPC.AreaNumber)) {
						PlayerInvisibleShowView(tempPC, tempPC.IsInvisible, true, false, true, LocalPlayerInstance.SideID == tempPC.SideID);
					} else {
						PlayerInvisibleShowView(tempPC, tempPC.IsInvisible, true, false, false, LocalPlayerInstance.SideID == tempPC.SideID);
					}
				}
			}
		}
	}

	private void PlayerInvisibleShowView(PlayerCtrl _pc, bool isInvisible, bool isChangeArea, bool isMine, bool isShow, bool isTeam) {
		//隐身状态
		if (isInvisible) {
			// Invisible players show as translucent to themselves and teammates and are hidden
			// from everyone else.
			if (isTeam || isMine) {
				PlayerInvisibleIsShow(_pc, true);
				_pc.smRender.material = _pc.InvisibleMaterial;
			} else {
				PlayerInvisibleIsShow(_pc, false);
			}
		} else {
			//不具有隐身状态
			if (isTeam || isMine) {
				PlayerInvisibleIsShow(_pc, true);
				//判断是否位于草丛内
				if (isChangeArea) {
					_pc.smRender.material = _pc.InvisibleMaterial;
				} else {
					if (_pc.playerStateNum[(int)PlayerState.BeFreeze] <= 0) {
						_pc.smRender.material = _pc.normalMaterial;
					}
				}
			} else if (isShow) {
				//显示出现在其他玩家的点亮
				PlayerInvisibleIsShow(_pc, true);
				//判断是否位于草丛内
				if (isChangeArea) {
					_pc.smRender.material = _pc.InvisibleMaterial;
				} else {
					if (_pc.playerStateNum[(int)PlayerState.BeFreeze] <= 0) {
						_pc.smRender.material = _pc.normalMaterial;
					}
				}
			} else {
				PlayerInvisibleIsShow(_pc, false);
			}
			//烟雾期间的显示
			if (_pc.fireSmokeAreaNumArray.Count > 0) {
				// True when any member of this player's team owns a smoke this player stands in.
				bool inTheFire = false;
				List<PlayerCtrl> tempList = RoomDataManager.instance.GetTeamPlayerCtrl(_pc.SideID);
				for (int i = 0; i < tempList.Count; i++) {
					PlayerCtrl tempPC = tempList[i];
					if (tempPC == null) {
						continue;
					}
					if (_pc.fireSmokeAreaNumArray.ContainsKey(-tempPC.PlayerID)) {
						inTheFire = true;
						break;
					}
				}
				// Teammates still see a player in smoke, drawn translucent.
				if (isMine || isTeam) {
					PlayerInvisibleIsShow(_pc, true);
					_pc.smRender.material = _pc.InvisibleMaterial;
				} else {
					// Enemies lose sight of a player inside their own or a teammate's smoke; in
					// other smoke the player shows translucent.
					if (_pc.fireSmokeAreaNumArray.ContainsKey(-_pc.PlayerID) || inTheFire) {
						PlayerInvisibleIsShow(_pc, false);
					} else {
						PlayerInvisibleIsShow(_pc, true);
						_pc.smRender.material = _pc.InvisibleMaterial;
					}
				}
			}
		}
	}
	private void PlayerInvisibleIsShow(PlayerCtrl _pc, bool _b) {
		SetBuffObjActive(_b);
		_pc.smRender.enabled = _b;
		if (_b) {
			//已死亡的玩家不显示血条
			if (_pc.HasDead || _pc.Health <= 0) {
				// Dead players never get their bar back.
				return;
			}
		}
		_pc._hp.Active(_b);
	}
	#region 技能特殊方法

	#region 飞行类
	/// <summary>
	/// 获取飞行唯一ID，暂时采用毫秒级
	/// </summary>
	public long GetBulletID() {
		DateTime timeStampStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
		// Milliseconds since 1970 on the local clock; 10,000 ticks make one millisecond.
		long longRet = (DateTime.Now.Ticks - timeStampStart.Ticks) / 10000;
		return longRet;
	}
	/// <summary>
	/// 因为有多个子弹命中成功反弹的状况，而反弹机制为记录上一次目标，从而不再找回去，但是若出现宽命中对象则必然同时触发
	/// 且无法判断谁是先执行的
	/// 
	/// 采用重定义方式，不采用rpc
	/// </summary>
	/// <param name="instanceID">反弹子弹ID</param>
	/// <param name="skillid">子弹ID</param>
	/// <param name="playerid">目标玩家ID</param>
	/// <returns></returns>
	public bool CanReflect(long instanceID, int skillid, int playerid) {
		// Only the last eight digits of the id are kept. For example, 1234567890123 becomes
		// 67890123.
		long tempID = instanceID % 100000000;
		if (reflectSkillDic.ContainsKey(skillid)) {
			foreach (ReflectData item in reflectSkillDic[skillid]) {
				//误差值
				if (item.fromPlayerID == playerid && Mathf.Abs(item.instanceId - tempID) < 1000) {
					// The same player reflecting a bullet of this skill within 1000 ms of a
					// recorded one is refused, so a hit detected twice does not reflect twice.
					return false;
				}
			}
		} else {
			reflectSkillDic.Add(skillid, new List<ReflectData>());
		}
		//更新最新的ID
		ReflectData ss = new ReflectData();
		ss.instanceId = tempID;
		ss.fromPlayerID = playerid;
		reflectSkillDic[skillid].Add(ss);
		//记录队列最多5个
		if (reflectSkillDic[skillid].Count > 5) {
			// Only the five newest reflect records are kept per skill.
			reflectSkillDic[skillid].RemoveAt(0);
		}
		return true;
	}

	#endregion

	#region 吃豆子逻辑
	/// <summary>
	/// 吃到豆子修改经验等级
	/// </summary>
	/// <param name="id">豆子ID</param>
	/// <param name="_initExp">被吃豆子带有的自身经验</param>
	/// <param name="beanType">Bean type.</param>
	public void EatBean(int id, int _initExp, int beanType) {
		// Only the living owner gains exp; others see it through the stream.
		if (!HasDead && (health > 0) && photonView.isMine) {
			// Exp is raised by the exp passive and rounded up. For example, 10 with 0.2 gives 12.
			_initExp = Mathf.CeilToInt(_initExp * (1 + ppData.playerExpRate));
			playerExp += _initExp;
			// Robots score three quarters of the exp, truncated: 12 gives 9.
			if (isRobot) {
				playerScore += (int)(_initExp * 0.75f);
			} else {
				playerScore += _initExp;
			}
			int addHealth = 0;
			// Bean types 1, 2 and 3 heal 1%, 5% and 10% of max health, raised by the blood passive
			// and rounded down. Unknown types heal like type 1. For example, 200 max at type 2
			// heals 10.
			switch (beanType) {
			case 1:
				addHealth = Mathf.FloorToInt(ppData.playerMaxHealth * 0.01f * (1f + ppData.playerBloodRate));
				break;
			case 2:
				addHealth = Mathf.FloorToInt(ppData.playerMaxHealth * 0.05f * (1f + ppData.playerBloodRate));
				break;
			case 3:
				addHealth = Mathf.FloorToInt(ppData.playerMaxHealth * 0.1f * (1f + ppData.playerBloodRate));
				break;
			default:
				addHealth = Mathf.FloorToInt(ppData.playerMaxHealth * 0.01f * (1f + ppData.playerBloodRate));
				break;
			}
			AddBlood(addHealth);
			// At most one level per bean; the rest carries over. For example, exp 107 against a
			// max of 100 levels up with 7 left.
			if (playerExp >= ppData.playerMaxExp) {
				playerLevel++;
				playerExp -= (int)ppData.playerMaxExp;
				photonView.RPC("RPC_RefreshLevel", PhotonTargets.All, playerLevel);
				transform.localScale = Vector3.one * ppData.playerScaleRate;
			}
		}
	}
	/// <summary>
	/// 由地图直接增加经验值
	/// </summary>
	/// <param name="_Exp"></param>
	public void AddScore(int _Exp) {
		// Same levelling as EatBean, with no exp multiplier and no heal.
		if (photonView.isMine) {
			playerExp += _Exp;
			playerScore += _Exp;
			if (playerExp >= ppData.playerMaxExp) {
				playerLevel++;
				playerExp -= (int)ppData.playerMaxExp;
				photonView.RPC("RPC_RefreshLevel", PhotonTargets.All, playerLevel);
				transform.localScale = Vector3.one * ppData.playerScaleRate;
			}
		}
	}
	/// <summary>
	/// 刷新玩家等级
	/// </summary>
	/// <param name="level"></param>
	private void RefreshLevelInfo(byte level) {
		// The old max health is read before recomputing, so the gain can be healed.
		int _currMaxHeadth = 0;
		_currMaxHeadth = ppData.playerMaxHealth;
		ppData.Level = level;
		RefreshPPData(_currMaxHeadth);
		//重计算角色的被动参数
		if (photonView.isMine && level > 1 && LaunchManager.instance != null && ppData.passiveSkillIdList.Count < 6 && ppData.passiveSkillIdList.Count < ppData.Level-1) {
			// The owner earns one passive per level above 1, up to six. For example, level 3 with
			// one passive qualifies for one more. Robots pick at random; humans get a choice in
			// the UI.
			if (isRobot) {
				List<RefSkill> randomSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRandomSkill(MySkillType.PASSIVE, 1, ppData.passiveSkillIdList, this);
				RefSkill targetRS = randomSkill[0];
				ppData.passiveSkillIdList.Add(targetRS.skillId);
			} else {
				//判定能力没有使用情况下重新生成被动
				if (!_isCreateRandomSkill) {
					// Only one choice is open at a time.
					_isCreateRandomSkill = true;
					PlayerButtonEventReg.instance.CreateRandomSkill(this);
				}
			}
		}
	}

	/// <summary>
	/// 最大血量记录
	/// </summary>
	/// <param name="_curMaxHeadth"></param>
	private void RefreshPPData(int _curMaxHeadth) {
		// Levels missing from the table leave all stats unchanged.
		RefPlayerLevel _refPlayerLevelData = BaseRefDataSingleton<RefPlayerLevelList>.Instance.GetRefPlayerLevelById(ppData.HeroID, ppData.Level);
		if (_refPlayerLevelData == null) {
			return;
		}
		float etHPN = 0, etApN = 0, etReducedDamageN = 0, etSpeedN = 0;
		float etCoolCDRateN = 0, etDoubleRateN = 0, etVampireRateN = 0, etBloodRateN = 0, etExpRate = 0, et_5011_RateN = 0, et_5012_RateN = 0, et_5013_RateN = 0;
		int etRegionValueN = 0, et_5014_ValueN = 0, et_5015_ValueN = 0;
		// Adds up every chosen passive's value by passive id; unknown ids and ids missing from the
		// tables are skipped.
		for (int k = 0; k < ppData.passiveSkillIdList.Count; k++) {
			RefSkill tempRS = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(ppData.passiveSkillIdList[k]);
			if (tempRS == null) {
				continue;
			}
			RefSkillInfo refSI = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(tempRS.skillId);
			if (refSI == null) {
				continue;
			}
			switch (tempRS.skillId) {
			case (int)PlayerSkillId.Player_5001_ID:
				//自身最大血量增幅度
				etHPN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5002_ID:
				//自身攻击力增幅
				etApN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5003_ID:
				//强化甲
				etReducedDamageN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5004_ID:
				//自身速度增幅度
				etSpeedN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5005_ID:
				//热心肠
				etCoolCDRateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5006_ID:
				//双倍伤害
				etDoubleRateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5007_ID:
				//伤害吸血
				etVampireRateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5008_ID:
				//区域感应扩大化
				etRegionValueN += refSI.skillValue;
				break;
			case (int)PlayerSkillId.Player_5009_ID:
				//超级回血
				etBloodRateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5010_ID:
				//土曹熏陶
				etExpRate += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5011_ID:
				//疾跑被动
				et_5011_RateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5012_ID:
				//天选之力
				et_5012_RateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5013_ID:
				//迷你小子
				et_5013_RateN += refSI.skillValueRate;
				break;
			case (int)PlayerSkillId.Player_5014_ID:
				//神圣庇护延长
				et_5014_ValueN += refSI.skillValue;
				break;
			case (int)PlayerSkillId.Player_5015_ID:
				//水晶护盾盾值调整
				et_5015_ValueN += refSI.skillValue;
				break;
			default:
				break;
			}
		}

		// Base stats scale by (1 + bonus), rounded down. For example, 500 health with 0.2 gives
		// 600.
		ppData.playerMaxHealth = Mathf.FloorToInt(_refPlayerLevelData.levelHp * (1 + etHPN));
		if (etHPN > 0) {
			DebugGame.Log("<Color=Yellow>自身最大血量增幅：" + etHPN + "</Color>");
		}
		ppData.playerMaxAp = Mathf.FloorToInt(_refPlayerLevelData.levelAp * (1 + etApN));
		//引导模式下攻击力3倍
		if (MyIOPhotonListener.instance.IsOpenGuid && MgrLogin.Instance.UserInfo.IsOpenGuid == 1) {
			// Attack is tripled in the tutorial.
			ppData.playerMaxAp *= 3;
		}
		if (etApN > 0) {
			DebugGame.Log("<Color=Yellow>自身最大攻击增幅：" + etApN + "，当前攻击力为："+ppData.playerMaxAp+"</Color>");
		}

		//伤害减免
		ppData.playerReduceRate = etReducedDamageN;
		ppData.playerSpeedRate = _refPlayerLevelData.levelSpeed * (1 + etSpeedN);
		if (etSpeedN > 0) {
			DebugGame.Log("<Color=Yellow>自身最大速度增幅：" + etSpeedN + "</Color>");
		}
		//冷却加速
		ppData.playerCoolCDRate = etCoolCDRateN;
		//双倍伤害/暴击
		ppData.playerDoubleRate = etDoubleRateN;
		//伤害吸血
		ppData.playerVampireRate = etVampireRateN;
		//感应范围增大
		ppData.playerRegionValue = etRegionValueN;
		//血瓶奖励增幅
		ppData.playerBloodRate = etBloodRateN;
		//经验加成
		ppData.playerExpRate = etExpRate;
		//疾跑被动
		ppData.player_5011_Rate = et_5011_RateN;
		//天选之力
		ppData.player_5012_Rate = et_5012_RateN;
		//迷你小子
		ppData.player_5013_Rate = et_5013_RateN;
		//神圣庇护延长
		ppData.player_5014_Value = et_5014_ValueN;
		//水晶护盾
		ppData.player_5015_Value = et_5015_ValueN;

		// A skin that differs from the hero adds its own flat health, attack and speed bonuses.
		if (ppData.HeroID != ppData.HeroSkinId) {
			//皮肤附加属性
			RefHero refHeroTemp = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(ppData.HeroSkinId);
			if (refHeroTemp != null) {
				ppData.playerMaxHealth = ppData.playerMaxHealth + refHeroTemp.addHp;
				ppData.playerMaxAp = ppData.playerMaxAp + refHeroTemp.addAp;
				ppData.playerSpeedRate = ppData.playerSpeedRate + refHeroTemp.addSp;
			}
		}

		//刷新血量显示
		maxHealth = ppData.playerMaxHealth;
		// Heals the change in max health. For example, 500 to 600 heals 100; AddBlood does this on
		// the owner only.
		AddBlood(maxHealth - _curMaxHeadth);
		// The 5013 passive shrinks the model. For example, a scale of 1.2 with 0.1 gives 1.08.
		ppData.playerScaleRate = _refPlayerLevelData.levelScaleRate * (1 - ppData.player_5013_Rate);
		ppData.playerMaxExp = _refPlayerLevelData.levelExp;
	}


	/// <summary>
	/// 设置被动技能
	/// </summary>
	/// <param name="_passiveCompoent">Passive compoent.</param>
	public void SetPassiveSkill(RefSkill _passiveCompoent) {
		// Closes the pending choice and adds the passive on every client.
		_isCreateRandomSkill = false;
		photonView.RPC("RPC_SetPassiveSkillIdList", PhotonTargets.All, _passiveCompoent.skillId);
	}
	#endregion
	/// <summary>
	/// 死亡带的操作
	/// </summary>
	private void Delay_Hero_Death() {
		// Called on every client when the bar is hidden at death. It takes the player out of its
		// area and smoke bookkeeping, plays the death effect, clears counters, unsilences the
		// owner, interrupts channelling and recycles the buff effects.
		if (AreaNumber > 0) {
			List<PlayerCtrl> teammateList = RoomDataManager.instance.GetTeamPlayerCtrl(SideID);
			#region 死亡队友处理
			playerAreaNumArray[AreaNumber]--;
			if (playerAreaNumArray[AreaNumber] <= 0) {
				playerAreaNumArray[AreaNumber] = 0;
			}
			if (teammateList.Count > 0) {
				foreach (PlayerCtrl tempPC in teammateList) {
					if (tempPC.teammateAreaNumArray.ContainsKey(AreaNumber)) {
						tempPC.teammateAreaNumArray[AreaNumber]--;
						if (tempPC.teammateAreaNumArray[AreaNumber] == 0) {
							tempPC.teammateAreaNumArray.Remove(AreaNumber);
						}
					}
				}
			}
			AreaNumber = 0;
			if (fireSmokeAreaNumArray.ContainsKey(-PlayerID)) {
				fireSmokeAreaNumArray.Remove(-PlayerID);
			}
			#endregion
		}
		// The death effect stays where the body was and recycles after 1 s.
		GameObject deadObj = WeaponPool.instance.GetHitGO(HitPoolType.HERO_DEATH);
		deadObj.transform.SetParent(BuildingPool.instance.poolObjStay_T);
		deadObj.transform.localScale = Vector3.one;
		deadObj.transform.localPosition = transform.position;
		Array.Clear(playerStateNum, 0, 20);
		Array.Clear(playerAreaNumArray, 0, 50);
		teammateAreaNumArray.Clear();
		StopCoroutine("SlienceReset");
		if (photonView.isMine && !isRobot) {
			PlayerButtonEventReg.instance.SilenceAllSkill(false);
		}
		if (continueSkillBreakOffCallback != null) {
			continueSkillBreakOffCallback();
		}
		continueSkillBreakOffCallback = null;
		if (silentEffectPoolTick != null) {
			silentEffectPoolTick.DestorySelf(0);
			silentEffectPoolTick = null;
		}
		if (decelerationEffectPoolTick != null) {
			decelerationEffectPoolTick.DestorySelf(0);
			decelerationEffectPoolTick = null;
		}
		if (newShoveEffectPoolTick != null) {
			newShoveEffectPoolTick.DestorySelf(0);
			newShoveEffectPoolTick = null;
		}
		if (deadObj.GetComponent<HitPoolTick>() != null) {
			deadObj.GetComponent<HitPoolTick>().DestorySelf(1);
		} else {
			DebugGame.LogError("未使用对象池对象请检查");
		}
	}
	/// <summary>
	/// 移除2101buff
	/// </summary>
	public void Remove_Skill_2101Buff() {
		// Ends the vacuum, invincibility and healing states.
		if (playerStateNum[(int)PlayerState.InVacuum] > 0) {
			StopCoroutine("VacuumStateAdd");
			playerStateNum[(int)PlayerState.InVacuum] = 0;
		}
		if (playerStateNum[(int)PlayerState.Invincible] > 0) {
			StopCoroutine("InvincibleStateAdd");
			playerStateNum[(int)PlayerState.Invincible] = 0;
			// The timer counts down, so a current time above the end time means the buff was still
			// running. Moving its end to now + 1 marks it expired, so a later invincibility of
			// that skill starts a new coroutine.
			foreach (var bList in playerAllBuffDataDic.Values) {
				foreach (var bData in bList) {
					if (bData.effectType == SkillEffectType.Invincible) {
						if (LaunchManager.instance.gameTimeFloat > bData.buffEndTime) {
							//若invincible协程已结束则添加持续性
							bData.buffEndTime = LaunchManager.instance.gameTimeFloat + 1;
						}
					}
				}
			}
		}
		if (playerStateNum[(int)PlayerState.EffectHpStop] > 0) {
			StopCoroutine("EffectRecoverHP");
			playerStateNum[(int)PlayerState.EffectHpStop] = 0;
		}
		if (Skill2101_EffectPoolTick != null && Skill2101_EffectPoolTick.gameObject != null) {
			Skill2101_EffectPoolTick.DestorySelf(0);
		}
		RefreshState();
	}
	public void RemoveSelfDeBuff() {
		DebugGame.Log("移除减益效果！", DebugColor.Custom_GreenPlus);
		// Clears silence, slow and freeze, then broadcasts the cleared array.
		if (playerStateNum[(int)PlayerState.Silent] > 0) {
			//移除沉默
			StopCoroutine("SilentStateAdd");
			playerStateNum[(int)PlayerState.Silent] = 0;
			if (!isRobot && photonView.isMine && PlayerButtonEventReg.instance.inSilence) {
				DebugGame.Log("沉默结束...", DebugColor.Yellow);
				PlayerButtonEventReg.instance.SilenceAllSkill(false);
			}
		}
		if (playerStateNum[(int)PlayerState.InEffectSpeedDown] > 0) {
			playerStateNum[(int)PlayerState.InEffectSpeedDown] = 0;
			StopCoroutine("EffectSpeedDown");
			// Slows whose end had not been reached have their penalty removed from moveSpeed. They
			// are then marked expired, because the stopped coroutine will not remove it.
			foreach (var bList in playerAllBuffDataDic.Values) {
				foreach (var bData in bList) {
					if (bData.effectType == SkillEffectType.EffectTargetSpeed) {
						if (LaunchManager.instance.gameTimeFloat > bData.buffEndTime) {
							//若减速协程已结束则添加持续性
							moveSpeed -= bData.buffValue * moveSpeedDefault;
							bData.buffEndTime = LaunchManager.instance.gameTimeFloat + 1;
						}
					}
				}
			}
		}
		if (playerStateNum[(int)PlayerState.BeFreeze] > 0) {
			//移除冰冻
			playerStateNum[(int)PlayerState.BeFreeze] = 0;
			StopCoroutine("FreezeStateAdd");
			RefreshState();
		}
		//广播刷新状态
		photonView.RPC("RPC_RefreshStateUI", PhotonTargets.All, playerStateNum);
	}
	/// <summary>
	/// 速度类方法
	/// </summary>
	/// <param name="methodName"></param>
	/// <param name="se"></param>
	public void SpeedBuffCoroutine(string methodName, SkillEffect se) {
		// With the countdown timer, an end time at or below now means the buff is still running.
		// Then only its end time changes, plus a moveSpeed change for the difference in value. An
		// expired entry is refreshed and gets a new coroutine; a skill seen for the first time
		// gets a new BuffData.
		if (playerAllBuffDataDic.ContainsKey(se.skillId) && GetTargetBuffData(se) != null) {
			//若该类且该协程已经结束情况下启动协程
			if (GetTargetBuffData(se).buffEndTime <= LaunchManager.instance.gameTimeFloat) {
				//若值相等则无需额外改变速度比例
				if (GetTargetBuffData(se).buffValue == se.effectValue) {
					GetTargetBuffData(se).buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
				} else {
					DebugGame.Log("注意！进入同技能比例不同状态");
					GetTargetBuffData(se).buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
					// For example, a running 0.3 buff re-applied at 0.5 adds 0.2 * default to
					// moveSpeed.
					float deltaValue = se.effectValue - GetTargetBuffData(se).buffValue;
					moveSpeed += deltaValue * moveSpeedDefault;
					GetTargetBuffData(se).buffValue = se.effectValue;
				}
			} else {
				//否则开启新协程，只修改方法名和结束时间，其它不变
				GetTargetBuffData(se).buffMethodName = methodName;
				GetTargetBuffData(se).buffValue = se.effectValue;
				GetTargetBuffData(se).buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
				StartCoroutine(methodName, se);
			}
		} else {
			//第一次添加、添加一个
			BuffData bd = new BuffData();
			// Added before the coroutine starts, because the coroutine reads it back through
			// GetTargetBuffData.
			bd.buffMethodName = methodName;
			bd.buffValue = se.effectValue;
			bd.effectType = se.effectType;
			bd.buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
			if (!playerAllBuffDataDic.ContainsKey(se.skillId)) {
				playerAllBuffDataDic.Add(se.skillId, new List<BuffData>());
			}
			playerAllBuffDataDic[se.skillId].Add(bd);
			StartCoroutine(methodName, se);
		}
	}
	/// <summary>
	/// 状态协程方法
	/// </summary>
	/// <param name="methodName"></param>
	/// <param name="se"></param>
	public void StateBuffCoroutine(string methodName, SkillEffect se) {
		// Same bookkeeping as SpeedBuffCoroutine, without the speed changes.
		if (playerAllBuffDataDic.ContainsKey(se.skillId) && GetTargetBuffData(se) != null) {
			//若该类且该协程已经结束情况下只更新结束时间
			if (GetTargetBuffData(se).buffEndTime <= LaunchManager.instance.gameTimeFloat) {
				GetTargetBuffData(se).buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
			} else {
				//否则开启新协程，只修改方法名和结束时间，其它不变
				DebugGame.Log(" 开启新协程");
				GetTargetBuffData(se).buffMethodName = methodName;
				GetTargetBuffData(se).buffValue = se.effectValue;
				GetTargetBuffData(se).buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
				StartCoroutine(methodName, se);
			}
		} else {
			//第一次添加、添加一个
			BuffData bd = new BuffData();
			bd.buffMethodName = methodName;
			bd.buffValue = se.effectValue;
			bd.effectType = se.effectType;
			bd.buffEndTime = (Mathf.Clamp(LaunchManager.instance.gameTimeFloat - se.effectTime, 0, 9999));
			if (!playerAllBuffDataDic.ContainsKey(se.skillId)) {
				playerAllBuffDataDic.Add(se.skillId, new List<BuffData>());
			}
			playerAllBuffDataDic[se.skillId].Add(bd);
			StartCoroutine(methodName, se);
		}
	}
	/// <summary>
	/// 是否为减益效果
	/// </summary>
	/// <param name="seType"></param>
	/// <returns></returns>
	public bool IsDeBuff(SkillEffectType seType) {
		// Only these effect types are blocked by ImmuneDeBuff.
		bool isDebuff = false;
		switch (seType) {
		case SkillEffectType.Silent:
		case SkillEffectType.Haul:
		case SkillEffectType.RemoveBuff:
		case SkillEffectType.STOP:
		case SkillEffectType.Poison:
		case SkillEffectType.Freeze:
		case SkillEffectType.GroupDot:
			isDebuff = true;
			break;
		default:
			break;
		}
		return isDebuff;
	}

	/// <summary>
	/// 余下技能技能初始化
	/// </summary>
	/// <param name="skillList"></param>
	public void InitSkillEvent(List<int> skillList) {
		// Holy Shield is skipped in the loop and always registered below, because the respawn
		// shield uses it.
		for (int i = 0; i < skillList.Count; i++) {
			if (skillList[i] != (int)SkillId.HolyShield_6003) {
				InitBaseEventWithID(skillList[i]);
			}
		}
		if (!baseSkillEventDic.ContainsKey((int)SkillId.HolyShield_6003)) {
			SkillEvent_OnlyEffectSK skill6003 = gameObject.AddComponent<SkillEvent_OnlyEffectSK>();
			skill6003.Init((int)SkillId.HolyShield_6003, this);
			baseSkillEventDic.Add((int)SkillId.HolyShield_6003, skill6003);
		}
	}

	/// <summary>
	/// 根据技能ID进行初始化
	/// </summary>
	/// <param name="skillid"></param>
	public void InitBaseEventWithID(int skillid) {
		// A skill id that is already registered is ignored, so repeated calls are harmless.
		if (baseSkillEventDic.ContainsKey(skillid)) {
			return;
		}
		// Each skill id maps to the component class that runs it. The component is attached to
		// this object and stored under the id.
		switch (skillid) {
		#region 需增加新类才能判定的

		case (int)SkillId.Dragon_6107:
		case (int)SkillId.SkyShelterInvisible_4003:
		case (int)SkillId.SkyShelterDamage_4004:
		case (int)SkillId.Satellite_4008:
		case (int)SkillId.SilentAttack_1001:
		case (int)SkillId.Illusion_2001:
		case (int)SkillId.Umbrella_7002:
		case (int)SkillId.Cutter_2103:
		case (int)SkillId.Skill_3001:
		case (int)SkillId.Poison_3002:
		case (int)SkillId.Magic_Mark_3102:
		case (int)SkillId.Arc_Laser_4101:
		case (int)SkillId.Jump_9001:
		case (int)SkillId.Multiple_9007:
			SkillEvent_Shot sc2001affectTime = gameObject.AddComponent<SkillEvent_Shot>();
			sc2001affectTime.Init(skillid, this);
			baseSkillEventDic.Add(skillid, sc2001affectTime);
			break;
		case (int)SkillId.ShotOnceBomb_1002: {
			SkillEvent_ID1002 sc1002 = gameObject.AddComponent<SkillEvent_ID1002>();
			sc1002.Init((int)SkillId.ShotOnceBomb_1002, this);
			baseSkillEventDic.Add(skillid, sc1002);
			break;
		}
		case (int)SkillId.SilentAttack_1005:
		case (int)SkillId.Sword_2008:
		case (int)SkillId.PoisonGasFire_3103:
			SkillEvent_ContinueSK sc2008 = gameObject.AddComponent<SkillEvent_ContinueSK>();
			sc2008.Init(skillid, this);
			baseSkillEventDic.Add(skillid, sc2008);
			break;
		case (int)SkillId.SelfIgnition_1007:
			SkillEvent_ID1007 sc1007 = gameObject.AddComponent<SkillEvent_ID1007>();
			sc1007.Init(skillid, this);
			baseSkillEventDic.Add(skillid, sc1007);
			break;
		case (int)SkillId.Blink_2003:
		case (int)SkillId.Reflect_7001:
			SkillEvent_ID2003 sc2003affectTime = gameObject.AddComponent<SkillEvent_ID2003>();
			sc2003affectTime.Init(skillid, this);
			baseSkillEventDic.Add(skillid, sc2003affectTime);
			break;
		#endregion
		#region 需修改旧类添加新ID的
		//施加beffect
		case (int)SkillId.Runs_6005:
		case (int)SkillId.ChaCha_6102:
		case (int)SkillId.SwordToSkyInSkill_6105:
		case (int)SkillId.SkyShelterInvisible_4002:
		case (int)SkillId.FlyingSpider_2004:
		case (int)SkillId.Vacuum_2101:
		case (int)SkillId.ChaChaClose_3003:
		case (int)SkillId.Teleport_3104:
		case (int)SkillId.HolyShield_6003:
			SkillEvent_OnlyEffectSK sc = gameObject.AddComponent<SkillEvent_OnlyEffectSK>();
			sc.Init(skillid, this);
			baseSkillEventDic.Add(skillid, sc);
			break;

		case (int)SkillId.Bump_6001:
		case (int)SkillId.SneakAttack_6004:
		case (int)SkillId.Stealth_6007:
		case (int)SkillId.BarrierMode_6009:
		case (int)SkillId.MagicChange_6010:
		case (int)SkillId.CrystalShield_6101:
		case (int)SkillId.CrystalFence_6103:
		case (int)SkillId.Athanasy_6104:
		case (int)SkillId.TrueForm_6106:
		case (int)SkillId.SelfHelp_6108:
		case (int)SkillId.SkyShelterDamage_4005:
		case (int)SkillId.SkyShelterDamage_4007:
		case (int)SkillId.SilentBomb_1003:
		case (int)SkillId.SilentBarrel_1004:
		case (int)SkillId.Shield_2002:
		case (int)SkillId.SideJump_7003:
		case (int)SkillId.YourBlades_7004:
		case (int)SkillId.TheWorld_7005:
		case (int)SkillId.SwordShow_2102:
		case (int)SkillId.SwordToSky_2104:
		case (int)SkillId.MagicChange_3005:
		case (int)SkillId.Skill_3101:
		case (int)SkillId.SpikeTrap_1101:
			SkillEvent_CircleSK sc2102 = gameObject.AddComponent<SkillEvent_CircleSK>();
			sc2102.Init(skillid, this);
			baseSkillEventDic.Add(skillid, sc2102);
			break;
		case (int)SkillId.SkyShelterDamage_4001:
			SkillEvent_ID4001 sc4001 = gameObject.AddComponent<SkillEvent_ID4001>();
			sc4001.Init((int)SkillId.SkyShelterDamage_4001, this);
			baseSkillEventDic.Add(skillid, sc4001);
			break;
		case (int)SkillId.Vampire_6002:
			SkillEvent_ID6002 sc6002 = gameObject.AddComponent<SkillEvent_ID6002>();
			sc6002.Init((int)SkillId.Vampire_6002, this);
			baseSkillEventDic.Add(skillid, sc6002);
			break;
		case (int)SkillId.Escape_6006:
			SkillEvent_ID6006 sc6006 = gameObject.AddComponent<SkillEvent_ID6006>();
			sc6006.Init((int)SkillId.Escape_6006, this);
			baseSkillEventDic.Add(skillid, sc6006);
			break;
		case (int)SkillId.BarrierMode_6008:
			SkillEvent_ID6008 sc6008 = gameObject.AddComponent<SkillEvent_ID6008>();
			sc6008.Init((int)SkillId.BarrierMode_6008, this);
			baseSkillEventDic.Add(skillid, sc6008);
			break;
		#endregion
		// Unknown ids add no component.
		default:
			DebugGame.LogError("初始化技能事件出现未配置技能，未配置ID = " + skillid);
			break;
		}
	}
	/// <summary>
	/// 根据英雄本体被动配置为英雄赋值
	/// </summary>
	/// <param name="passiveID"></param>
	public void InitBaseHeroPassiveSkillByID(int passiveID) {
		// Some passives only change a field or show a permanent effect; others add a passive
		// component, which is then set up with the id.
		switch (passiveID) {
		case (int)HeroPassiveSkillId.TimeSpaceID:
			CreateOneAttackEffect(AttackPoolType.ATK_SKILL_ID_80001, transform.position, 999f);
			break;
		case (int)HeroPassiveSkillId.TreasureHunterID:
			// The Treasure Hunter passive doubles the bean pickup radius.
			beanCollector.radius = beanCollector.radius * 2;
			break;
		case (int)HeroPassiveSkillId.DartElfID:
			baseHeroPassiveSkill = gameObject.AddComponent<HeroPassive_80004>();
			break;
		case (int)HeroPassiveSkillId.RitualSwordID:
			baseHeroPassiveSkill = gameObject.AddComponent<HeroPassive_80006>();
			break;
		case (int)HeroPassiveSkillId.HoldTightID:
			baseHeroPassiveSkill = gameObject.AddComponent<HeroPassive_80009>();
			//被动对应的技能事件需提前生成
			if (!baseSkillEventDic.ContainsKey((int)HeroPassiveSkillId.HoldTightID)) {
				// The Hold Tight passive registers its sprint skill under the passive id, set up
				// with the Sprint_80009 skill id.
				SkillEvent_CircleSK sc9004 = gameObject.AddComponent<SkillEvent_CircleSK>();
				sc9004.Init((int)SkillId.Sprint_80009, this);
				baseSkillEventDic.Add((int)HeroPassiveSkillId.HoldTightID, sc9004);
			}
			break;
		default:
			break;
		}
		if (baseHeroPassiveSkill != null) {
			baseHeroPassiveSkill.Init(this, passiveID);
		}

		#region 特殊显示逻辑

		//战场王者
		if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock && passiveID == (int)HeroPassiveSkillId.BattleKingID) {
			CreateOneAttackEffect(AttackPoolType.ATK_SKILL_ID_80007, this.transform.position, 999);
		}
		#endregion
	}
	public void OnDisable() {
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
		if (_hp != null) {
			_hp.Active(false);
		}
	}
	#endregion
	private void CalledOnLevelWasLoaded(int level) {
	}
	void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadingMode) {
		CalledOnLevelWasLoaded(scene.buildIndex);
	}
	#region 机器人GameMode设置

	/// <summary>
	/// Every client resets AI config and tells the game mode. The new master rebuilds the robots'
	/// AI, respawns dead ones and clears states that block movement; other clients drop their AI
	/// references.
	/// </summary>
	public override void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
		BaseRefDataSingleton<AIConfigList>.Instance.ResetAIConfig();
		GameModeManager.Instance.GameMode.Notify.broadcast((ushort)ModeMsg.CheckMaster);
		if (isRobot && PhotonNetwork.isMasterClient) {
			Debug.LogWarning("<Color=Blue>机器人重启</Color>");
			inductorMgr.BeginMoveSearch(this);
			search_T.gameObject.SetActive(false);
			if (HasDead) {
				OnReborn();
			}
			AI_SkillComponent tempAISkillCpt = gameObject.GetComponent<AI_SkillComponent>();
			if (tempAISkillCpt == null) {
				tempAISkillCpt = gameObject.AddComponent<AI_SkillComponent>();
			}
			_aiComponent = new AI.AIComponent();
			_skillComponent = new AI.AISkillComponent();
			_aiMoveComponent = new AI.AIMoveComponent();
			_aiComponent.Init(this);
			_aiMoveComponent.Init(this);
			_skillComponent.Init(this, new int[] { (int)SkillId.NormalAttack_2001 });
			RemoveCanMoveBuff();
			tempAISkillCpt.ResetData();
		} else {
			_aiMoveComponent = null;
			_skillComponent = null;
			_aiComponent = null;
			if (isRobot) {
				inductorMgr.EndMoveSearch();
			}
		}
	}
	/// <summary>
	/// Stops each movement-blocking coroutine by name and clears its state. moveSpeed is reset,
	/// which also drops active speed buffs.
	/// </summary>
	private void RemoveCanMoveBuff() {
		moveSpeed = moveSpeedDefault;
		StopCoroutine(Method_FreezeStateAdd);
		playerStateNum[(int)PlayerState.BeFreeze] = 0;
		StopCoroutine(Method_VacuumStateAdd);
		playerStateNum[(int)PlayerState.InVacuum] = 0;
		StopCoroutine(Method_HaulState);
		playerStateNum[(int)PlayerState.Haul] = 0;
		StopCoroutine(Method_NewShoveStateAdd);
		StopCoroutine(Method_RPC_ShoveNewAdd);
		StopCoroutine(Method_ShoveStateAdd);
		playerStateNum[(int)PlayerState.ShoveMove] = 0;
		StopCoroutine(Method_SilentStateAdd);
		playerStateNum[(int)PlayerState.Silent] = 0;
		StopCoroutine(Method_EffectStopState);
		playerStateNum[(int)PlayerState.Stop] = 0;
	}
	#endregion
	/// <summary>
	/// 玩家同步数据
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// Read order must match write order exactly.
		if (stream.isWriting) {
			// We own this player: send the others our data
			stream.SendNext(PlayerID);
			stream.SendNext(isRobot);
			stream.SendNext(health);
			stream.SendNext(accumulationDamage);
			stream.SendNext(playerExp);
			stream.SendNext(playerScore);
			stream.SendNext(playerLevel);
			stream.SendNext(ppDataScoreStr);
		} else {
			PlayerID = (int)stream.ReceiveNext();
			isRobot = (bool)stream.ReceiveNext();
			health = (int)stream.ReceiveNext();
			accumulationDamage = (float)stream.ReceiveNext();
			playerExp = (int)stream.ReceiveNext();
			playerScore = (int)stream.ReceiveNext();
			playerLevel = (byte)stream.ReceiveNext();
			ppDataScoreStr = (string)stream.ReceiveNext();
		}
	}

	#region RPC

	#region 飞行类销毁的RPC接收ID
	/// <summary>
	/// 通知销毁
	/// </summary>
	/// <param name="skillid"></param>
	/// <param name="tempid"></param>
	[PunRPC]
	void RPC_DestroyBullet(int skillid, long tempid, int hittimes) {
		// For a Vacuum_3102 projectile, the trail is ended at the computed haul time instead of
		// destroying it.
		if (bulletDic.ContainsKey(skillid)) {
			SkillSystem needRemove = null;
			foreach (SkillSystem ss in bulletDic[skillid]) {
				if (ss.SSP.instanceID == tempid) {
					bulletDic[skillid].Remove(ss);
					needRemove = ss;
					break;
				}
			}
			if (needRemove != null) {
				if (skillid != (int)SkillId.Vacuum_3102) {
					needRemove.SSP.hitTimes = hittimes;
					needRemove.DestroyBulletByRPC();
				} else {
					needRemove.myTrailTick.SetTrailTimeEnd(needRemove.GetHaulTime(this.transform.position, needRemove.transform.position));
				}
			} else {
				DebugGame.Log("同步销毁收到无效tempid = " + tempid, DebugColor.Red);
			}
		} else {
			DebugGame.Log("同步销毁收到无效skillid = " + skillid, DebugColor.Red);
		}
	}


	[PunRPC]
	void RPC_DestroyBullet2(int skillid, long tempid) {
		// Same lookup as RPC_DestroyBullet, but destroys without a hit effect.
		if (bulletDic.ContainsKey(skillid)) {
			SkillSystem needRemove = null;
			foreach (SkillSystem ss in bulletDic[skillid]) {
				if (ss.SSP.instanceID == tempid) {
					bulletDic[skillid].Remove(ss);
					needRemove = ss;
					break;
				}
			}
			if (needRemove != null) {
				needRemove.DestroyBulletByRPC_WithNoEffect();
			} else {
				DebugGame.Log("同步销毁收到无效tempid = " + tempid, DebugColor.Red);
			}
		} else {
			DebugGame.Log("同步销毁收到无效skillid = " + skillid, DebugColor.Red);
		}
	}

	/// <summary>
	/// 反射子弹，出发点和出发方向均由参数传递，不再重新计算
	/// </summary>
	/// <param name="skillid"></param>
	/// <param name="tempid"></param>
	/// <param name="startPos"></param>
	/// <param name="nextDir"></param>
	[PunRPC]
	void RPC_BulletSkillReflect(int skillid, long tempid, Vector3 startPos, Vector3 nextDir) {
		// The projectile stays in the list and continues from the given point and direction.
		if (bulletDic.ContainsKey(skillid)) {
			SkillSystem needRemove2 = null;
			foreach (SkillSystem ss in bulletDic[skillid]) {
				if (ss.SSP.instanceID == tempid) {
					needRemove2 = ss;
					break;
				}
			}
			if (needRemove2 != null) {
				needRemove2.DoReflect(startPos, nextDir);
			} else {
				DebugGame.Log("同步反射收到无效tempid = " + tempid, DebugColor.Red);
			}
		} else {
			DebugGame.Log("同步反射收到无效skillid = " + skillid, DebugColor.Red);
		}
	}
	#endregion
	/// <summary>
	/// 技能回弹，粗糙版
	/// </summary>
	/// <param name="skillid"></param>
	/// <param name="tempid"></param>
	/// <param name="lastID"></param>
	/// <param name="nextID"></param>
	[PunRPC]
	void RPC_SkillBounce(int skillid, long tempid, int lastID, int nextID, int hittimes) {
		if (bulletDic.ContainsKey(skillid)) {
			SkillSystem needRemove = null;
			foreach (SkillSystem ss in bulletDic[skillid]) {
				if (ss.SSP.instanceID == tempid) {
					needRemove = ss;
					// A bounced projectile stays tracked until it has no hits left.
					if (hittimes <= 0) {
						bulletDic[skillid].Remove(ss);
					}
					break;
				}
			}
			if (needRemove != null) {
				// A bounce is ignored when the projectile is already tracking a different previous
				// target.
				if (needRemove.lastTracePlayerID < 0 || needRemove.lastTracePlayerID == lastID) {
					needRemove.SSP.hitTimes = hittimes;
					needRemove.DoBounce(lastID, nextID);
					needRemove.DestroyBulletByRPCForBounce(lastID);
				} else {
					DebugGame.LogWarning("出现预知的不同客户端同时感应的bug，已忽略");
				}
			} else {
				DebugGame.Log("弹射技能收到无效tempid = " + tempid, DebugColor.Red);
			}
		} else {
			DebugGame.Log("弹射技能收到无效skillid = " + skillid, DebugColor.Red);
		}
	}
	[PunRPC]
	void RPC_AttackTrigger() {
		playerAni.SetTrigger("Attack");
	}
	[PunRPC]
	void RPC_RunTrigger() {
		playerAni.SetTrigger("Run");
		// Running with a speed buff plays at 1.5x; otherwise speed is 1 unless frozen or vacuumed.
		if (playerStateNum[(int)PlayerState.InEffectSpeedUp] > 0) {
			//加速最高动画比例锁定1.5倍
			playerAni.speed = 1.5f;
		} else {
			if (playerStateNum[(int)PlayerState.BeFreeze] <= 0
			    && playerStateNum[(int)PlayerState.InVacuum] <= 0) {
				playerAni.speed = 1;
			}
		}
	}
	/// <summary>
	/// 受击特效表现
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="hpType">特效类型</param>
	/// <param name="fromPlayerID">来源玩家ID</param>
	[PunRPC]
	void RPC_HitEffectShow(Vector3 pos, HitPoolType hpType, int fromPlayerID) {
		CreateOneHitEffect(pos, hpType, fromPlayerID);
	}
	/// <summary>
	/// 子弹受击特效表现
	/// </summary>
	[PunRPC]
	void RPC_HitBulletEffectShow() {
		// Plays the hurt flash, camera shake and invisibility break on every client.
		PlayerHurtShow();
	}

	#region 新增技能事件相关RPC

	[PunRPC]
	void RPC_SkillAction(string jsonStr) {
		SkillParameterData tempSPD = new SkillParameterData(JsonUtility.ToObjectFromJS(jsonStr));
		// Skills not yet registered on this client are registered first, so a remote player's new
		// skill still runs.
		if (baseSkillEventDic.ContainsKey(tempSPD.skillID)) {
			baseSkillEventDic[tempSPD.skillID].SkillActionFromRPC(tempSPD);
		} else {
			//兼容新增技能，若当前期间被判定为无添加
			InitBaseEventWithID(tempSPD.skillID);
			baseSkillEventDic[tempSPD.skillID].SkillActionFromRPC(tempSPD);
		}
	}

	#endregion
	[PunRPC]
	void RPC_SetHealthUIActive(bool b) {
		// Hiding the bar is the death signal for every client and runs the cleanup.
		if (!b) {
			Delay_Hero_Death();
		}
		DebugGame.Log("RPC SetHealthUIActive = " + b, DebugColor.Blue);
		// Showing the bar also marks the player alive.
		HasDead = !b;
		_hp.Active(b);
	}
	[PunRPC]
	void RPC_RefreshStateUI(int[] psNum) {
		// Replaces the whole array reference with the sender's.
		playerStateNum = psNum;
		RefreshState();
	}
	[PunRPC]
	void RPC_ChangePos(Vector3 pos, bool needResetScale) {
		this.transform.position = pos;
		// Respawns restore the scale and buff visuals.
		if (needResetScale) {
			SetBuffObjActive(true);
			this.transform.localScale = Vector3.one * ppData.playerScaleRate;
		}
	}
	/// <summary>
	/// 所有真实玩家同步位置移动
	/// </summary>
	/// <param name="movementDir"></param>
	[PunRPC]
	void RPC_ConstraintMove(Vector3 movementDir) {
		// Every client moves by the same precomputed amount.
		playController.Move(movementDir);
	}

	/// <summary>
	/// 进入房间时同步生成已有的豆子
	/// </summary>
	/// <param name="beansIdArray"></param>
	/// <param name="addBeansArray"></param>
	/// <param name="beanCreateID"></param>
	[PunRPC]
	void RPC_CreateBeansOnConnected(int[] beansIdArray, Vector2[] addBeansArray, int beanCreateID) {
		// Handled only by the owning client. The id and position arrays must be the same length.
		if (photonView.isMine) {
			DebugGame.Log("接到初始化豆豆数据，长度=" + beansIdArray.Length);
			if (beansIdArray.Length != addBeansArray.Length) {
				DebugGame.Log("生成长度不对等请检查！", DebugColor.Red);
				return;
			}
			MyGameManager.Instance.AddLotBeanOnEnterRoom(beansIdArray, addBeansArray, beanCreateID);
		}
	}
	/// <summary>
	/// 通知所有用户，玩家等级是否变化
	/// </summary>
	/// <param name="level"></param>
	[PunRPC]
	void RPC_RefreshLevel(byte level) {
		// Every client recomputes stats for the new level.
		if (_hp != null) {
			_hp.LevelText.text = level.ToString();
		}
		RefreshLevelInfo(level);
	}
	/// <summary>
	/// 通知回调流程
	/// </summary>
	/// <param name="callbackType">==1，攻击类，实际造成伤害；2，受击类，比例反弹此伤害；</param>
	/// <param name="_playerID"></param>
	/// <param name="_skillId"></param>
	/// <param name="value"></param>
	[PunRPC]
	void RPC_DamageCallBack(int callbackType, int _playerID, int _skillId, int value) {
		// Only the living owner acts, because health changes made here reach others through the
		// stream.
		if (HasDead || (health <= 0)) {
			return;
		}
		if (!photonView.isMine) {
			return;
		}
		switch (callbackType) {
		case 1:
			if (_playerID == PlayerID) {
				switch (_skillId) {
				case (int)SkillId.VampireAttack_5007:
					if ((health > 0) && !HasDead && (ppData.playerVampireRate > 0)) {
						// Type 1 heals the attacker by a share of damage dealt. For example, 40 at
						// 0.15 heals 6.
						AddBlood(Mathf.CeilToInt(value * ppData.playerVampireRate));
						DebugGame.Log("命中吸血伤害：" + value + "，比例：" + ppData.playerVampireRate);
					}
					break;
				}
			}
			break;
		case 2:
			//引导模式下不反弹伤害
			if (MgrLogin.Instance.UserInfo.IsOpenGuid != 1) {
				// Type 2 costs a tenth of the damage, rounded up, for example 84 becomes 9. It is
				// called directly, so it only runs on this client.
				health = Mathf.Clamp(health - Mathf.CeilToInt(value * 0.1f), 0, ppData.playerMaxHealth);
				RPC_HealthChange(health, _playerID);
			}
			break;
		default:
			break;
		}
	}

	[PunRPC]
	void RPC_SetPassiveSkillIdList(int id) {
		// Every client adds the passive and recomputes stats and scale.
		ppData.passiveSkillIdList.Add(id);
		RefreshLevelInfo((byte)ppData.Level);
		if (photonView.isMine) {
			PlayerButtonEventReg.instance.UpdateMyPassiveSkillList(this, ppData.passiveSkillIdList);
		}
		this.transform.localScale = Vector3.one * ppData.playerScaleRate;

	}

	[PunRPC]
	void RPC_RemoveSkillID_2101_Buff() {
		Remove_Skill_2101Buff();
	}

	#region 供外界调用

	/// <summary>
	/// 血量value同步
	/// </summary>
	/// <param name="_health">更改后数值</param>
	[PunRPC]
	void RPC_HealthChange(int _health, int shoterID) {
		// These three RPCs queue coroutines that wait for setup, so health changes that arrive
		// before the player's data has loaded are applied afterwards.
		StartCoroutine(IE_ChangeHP(_health, shoterID));
	}
	[PunRPC]
	void RPC_ReceiveDamage(int _damage, int shoterID) {
		StartCoroutine(IE_ReceiveDamage(_damage, shoterID));
	}
	[PunRPC]
	void RPC_AddHP(int _health, int shoterID) {
		StartCoroutine(IE_AddHP(_health, shoterID));
	}
	/// <summary>
	/// 添加状态---battle和自施加状态
	/// </summary>
	/// <param name="effectJsonStr"></param>
	[PunRPC]
	void RPC_SkillEffectAdd(string effectJsonStr) {
		// Dead players take no new effects.
		if (!HasDead) {
			SkillEffect se = new SkillEffect(JsonUtility.ToObjectFromJS(effectJsonStr));
			//添加免疫debuff的检测
			if (playerStateNum[(int)PlayerState.ImmuneDeBuff] > 0 && IsDeBuff(se.effectType)) {
				// While immune, debuff types are dropped.
				DebugGame.Log("已免疫减益状态", DebugColor.Custom_SkyBlue);
				return;
			}
			// Speed effects go through SpeedBuffCoroutine: a positive value speeds up, a negative
			// one slows down, and 0 does nothing. The two use different method names, so a
			// speed-up and a slow-down can run together.
			switch (se.effectType) {
			#region 速度相关
			//同时施加特效时则由于方法名不同而同时生效
			case SkillEffectType.EffectTargetSpeed:
				//正数-增速，负数-减速
				if (se.effectValue > 0) {
					//加速状态
					SpeedBuffCoroutine(Method_EffectSpeedUp, se);
				} else if (se.effectValue < 0) {
					//减速状态
					SpeedBuffCoroutine(Method_EffectSpeedDown, se);
				}
				break;
			case SkillEffectType.EffectSelfSpeed:
				//正数-增速，负数-减速
				if (se.effectValue > 0) {
					//加速状态
					SpeedBuffCoroutine(Method_EffectSpeedUp, se);
				} else if (se.effectValue < 0) {
					//减速状态
					SpeedBuffCoroutine(Method_EffectSpeedDown, se);
				}
				break;
			#endregion
			#region 影响走动类状态
			// A Shove cancels any haul and any earlier shove before starting. It is ignored in
			// Warlock battles.
			case SkillEffectType.Shove:
				if (MgrTeam.Instance.GetCurrBattleType() != (int)BattleType.Warlock) {
					playerStateNum[(int)PlayerState.Haul] = 0;
					playerStateNum[(int)PlayerState.ShoveMove] = 0;
					StopCoroutine(Method_HaulState);
					StopCoroutine(Method_ShoveStateAdd);
					StartCoroutine(Method_ShoveStateAdd, se);
				}
				break;
			// A haul cancels any shove and any earlier haul.
			case SkillEffectType.Haul:
				playerStateNum[(int)PlayerState.Haul] = 0;
				playerStateNum[(int)PlayerState.ShoveMove] = 0;
				StopCoroutine(Method_NewShoveStateAdd);
				StopCoroutine(Method_ShoveStateAdd);
				StopCoroutine(Method_HaulState);
				StartCoroutine(Method_HaulState, se);
				break;
			#endregion
			#region debuff
			case SkillEffectType.Silent:
				StartCoroutine(Method_SilentStateAdd, se);
				break;
			case SkillEffectType.Freeze:
				//冰冻状态
				StartCoroutine(Method_FreezeStateAdd, se.effectTime);
				break;
			// Vacuum, self-ignition, sprint and jump restart instead of stacking.
			case SkillEffectType.Vacuum:
				//真空状态
				StopCoroutine(Method_VacuumStateAdd);
				StartCoroutine(Method_VacuumStateAdd, se.effectTime);
				break;
			case SkillEffectType.Poison:
				//毒刺状态，自施加驱动
				StartCoroutine(Method_PoisonThread, se);
				break;
			case SkillEffectType.GroupDot:
				//范围毒刺
				StartCoroutine(Method_GroupDot, se);
				break;
			#endregion
			#region Buff技能类状态
			case SkillEffectType.Invisible:
				StartCoroutine(Method_InvisibleStateAdd, se.effectTime);
				break;
			// Invincibility shares BuffData with re-applications, so its end time can be extended.
			case SkillEffectType.Invincible:
				StateBuffCoroutine(Method_InvincibleStateAdd, se);
				break;
			case SkillEffectType.Reflect:
				//反射状态
				StartCoroutine(Method_ReflectStateAdd, se.effectTime);
				break;
			case SkillEffectType.SuperReflect:
				//反射状态
				StartCoroutine(Method_SuperReflectStateAdd, se.effectTime);
				break;
			case SkillEffectType.SelfIgnition:
				StopCoroutine(Method_InSelfIgnitionAdd);
				StartCoroutine(Method_InSelfIgnitionAdd, se.effectTime);
				break;
			// Damage reduction, damage increase, stop, recovery, immunity and Athanasy each start
			// a separate coroutine, so repeated effects stack.
			case SkillEffectType.DamageReduction:
				StartCoroutine(Method_DamageReductionStateAdd, se);
				break;
			case SkillEffectType.BeDamageInCrease:
				StartCoroutine(Method_DamageInCreaseStateAdd, se);
				break;
			case SkillEffectType.STOP:
				StartCoroutine(Method_EffectStopState, se);
				break;
			case SkillEffectType.RecoverHP:
				StartCoroutine(Method_EffectRecoverHP, se);
				break;
			case SkillEffectType.ImmuneDeBuff:
				StartCoroutine(Method_ImmuneDeBuffStateAdd, se.effectTime);
				break;
			case SkillEffectType.Athanasy:
				StartCoroutine(Method_AthanasyStateAdd, se.effectTime);
				break;

			#endregion
			#region 其他类状态
			case SkillEffectType.Sprint:
				StopCoroutine(Method_SprintStateAdd);
				StartCoroutine(Method_SprintStateAdd, se);
				break;
			case SkillEffectType.Jump:
				StopCoroutine(Method_InJumpStateAdd);
				StartCoroutine(Method_InJumpStateAdd, se.effectTime);
				break;
			#endregion
			// Unhandled effect types are only logged.
			default:
				DebugGame.Log("收到未做处理的技能特效！effectType== " + se.effectType.ToString(), DebugColor.Red);
				break;
			}
		}
	}
	/// <summary>
	/// 新击退方式，不做幅度判定
	/// </summary>
	/// <param name="_playerId"></param>
	/// <param name="_damageValue"></param>
	/// <param name="_skillId"></param>
	[PunRPC]
	void RPC_ShoveNewAdd(int _playerId, float _damageValue, int _skillId) {
		SkillEffect se = new SkillEffect();
		se.shoterID = _playerId;
		se.effectValue = _damageValue;
		se.skillId = _skillId;
		// Cancels the running shove, then starts one with the new accumulated thrust.
		playerStateNum[(int)PlayerState.ShoveMove] = 0;
		StopCoroutine(Method_NewShoveStateAdd);
		StartCoroutine(Method_NewShoveStateAdd, se);
	}
	/// <summary>
	/// message类的头像
	/// </summary>
	/// <param name="type">类型，1为表情，2为聊天消息</param>
	/// <param name="iconStr">传递过来的文本标识</param>
	[PunRPC]
	void RPC_FaceShow(int type, string iconStr) {
		// Type 1 replaces the emote, killing any running face tween. Type 2 adds a chat message
		// when the button UI exists.
		if (type == 1) {
			if (faceTweener != null && faceTweener.IsPlaying()) {
				faceTweener.Kill();
			}
			StopCoroutine(Method_FaceShow);
			StartCoroutine(Method_FaceShow, iconStr);
		}
		if (type == 2) {
			if (PlayerButtonEventReg.instance != null) {
				PlayerButtonEventReg.instance.AddChatMsg(iconStr);
			}
		}
	}
	#endregion
	#endregion
}
