/*
 * Builds and runs the local player's battle controls: the movement joystick, the skill buttons,
 * the skill-cancel area, passive-skill choice and display, and face and chat quick messages. Init
 * must run first with the player's controller, because it wires the movement joystick to that
 * controller and then InitSkillButton adds one SkillEventComponent per skill to the controller's
 * GameObject and links it to a spawned button prefab. The cancel area sends enter and exit to
 * every skill through one multicast delegate, while silence and cooldown resets walk the same
 * allSkillButtonJoystick list. Face and chat clicks go out as the "RPC_FaceShow" RPC, and incoming
 * chat text comes back through AddChatMsg, which shows at most two pooled, fading message items.
 */
using DG.Tweening;
using IO.Operations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 本地玩家控制区域(移动、技能)按键事件管理控制
/// </summary>
public class PlayerButtonEventReg : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other code can reach these controls
    /// without a reference; it stays null until some instance's Awake runs.
    /// </summary>
    public static PlayerButtonEventReg instance;
    public GameObject WarningPanel;             //警告
    public float WarningTime = 3;
    public NORRIVIK_JoyStick playerMoveJS;              // 玩家摇杆移动脚本
    public System.Action _joyStickMoveStart;
    public System.Action _joyStickMoveEnd;
    public System.Action<Vector2> _joyStickControlMove;
    [Tooltip("单击触发技能预制件")]
    public GameObject ClickSkillButtonPrefab;
    [Tooltip("方向射击技能预制件")]
    public GameObject DirectionAimSkillJsPrefab;    //方向型瞄准普通攻击预制件
    [Tooltip("圆形范围技能预制件")]
    public GameObject CircleAimSkillJsPrefab;       //圆形型瞄准普通攻击预制件
    [Tooltip("边走边放型技能预制件")]
    public GameObject WalkingAimSkillJsPrefab;      //行走型瞄准普通攻击预制件
    /// <summary>
    /// Indexed by the running skillIndex in InitSkillButton, so it needs at least as many entries
    /// as there are skills with a RefSkillInfo.
    /// </summary>
    public Transform[] allSkillPos_T;               //所有技能预制件挂载位置
    /// <summary>
    /// Filled by InitSkillButton in creation order; ResetAllSkillCDTime and SilenceAllSkill both
    /// iterate over it.
    /// </summary>
    [HideInInspector]
    public List<SkillJsComponent> allSkillButtonJoystick = new List<SkillJsComponent>();    //所有技能按钮
    /// <summary>
    /// Static, so it is shared by every instance; Init assigns it, and InitSkillButton adds skill
    /// components to its GameObject.
    /// </summary>
    public static PlayerCtrl myPlayerCtrl;          //本玩家
    public Transform skillCancel_T;                 //技能取消的按钮
    /// <summary>
    /// Mirrors the last PointerEnter or PointerExit on skillCancel_T and is pushed to every skill
    /// through setSkillCancel.
    /// </summary>
    [HideInInspector]
    public bool inSkillCancel;                      //是否于取消释放技能区域
    [HideInInspector]
    public bool inSilence;                          //是否沉默状态
    /// <summary>
    /// Multicast delegate that holds each created skill's SetInCancel, so one invocation reaches
    /// all skill buttons.
    /// </summary>
    private System.Action<bool> setSkillCancel;

    //被动技能
    public GameObject _randomPassiveObj;             //选择被动技能面板
    /// <summary>
    /// Icon slots that UpdateMyPassiveSkillList fills by index, so slot i shows the player's i-th
    /// passive skill.
    /// </summary>
    public List<SkillPassiveCompoent> _myPassiveSkillList = new List<SkillPassiveCompoent>();  //自身技能列表    
    public GameObject UI_randomPassiveObj;            //按钮
    
    public GameObject Obj_MyPassiveSkillInfo;        //技能信息
    public List<PassiveSkillInfoMono> _myPassiveSkillInfoList = new List<PassiveSkillInfoMono>();//被动技能信息列表
    public GameObject Btn_OpenPassiveSkillInfo;      //打开
    public GameObject Btn_ClosePassiveSkillInfo;     //关闭
    /// <summary>
    /// Set by UpdateMyPassiveSkillList; the open button wired in Init shows the info panel only
    /// while this is above zero.
    /// </summary>
    int _mySkillCount;                               //技能数量
    

    //表情聊天
    public GameObject Btn_OpenFace;
    public GameObject Panel_Face;
    public GameObject Panel_Face_Sub;
    public GameObject Obj_FaceSubBtn;
    public GameObject FaceCD_Root;
    public Image FaceCD_Image;
    public Text FaceCD_Text;
    public GameObject Btn_OpenChat;
    public GameObject Panel_Chat;
    public GameObject Panel_Chat_Sub;
    public GameObject Obj_ChatSubBtn;
    public GameObject ChatCD_Root;
    public Image ChatCD_Image;
    public Text ChatCD_Text;
    public GameObject Panel_ChatShow;
    public GameObject Obj_ChatShowItem;
    /// <summary>
    /// Seconds used by both FaceBtnCD and ChatBtnCD, as the countdown start value and as the
    /// divisor for the fill amount.
    /// </summary>
    public int ChatCD_Time = 3;
    /// <summary>
    /// Holds the same text as the name of the OpenChatPanel coroutine.
    /// </summary>
    public const string Method_OpenChatPanel = "OpenChatPanel";
    public List<GameObject> all_ChatBtnList = new List<GameObject>();

    //聊天内容显示
    public List<Transform> chatShowPosList = new List<Transform>();
    /// <summary>
    /// Messages currently on screen, oldest at the front; AddChatMsg keeps it at two or fewer, and
    /// it may still hold items that were already recycled, which AddChatMsg detects through
    /// activeSelf.
    /// </summary>
    private Queue<GameObject> chatItemList = new Queue<GameObject>();
    /// <summary>
    /// Hidden chat items waiting for reuse by GetOneChatItem; RecycleChatItem puts items back here.
    /// </summary>
    private Queue<GameObject> chatItemPool = new Queue<GameObject>();

    /// <summary>
    /// Choice slots filled by CreateRandomSkill; their count sets how many random results are read.
    /// </summary>
    public List<SkillPassiveCompoent> _randomPassiveSkillList = new List<SkillPassiveCompoent>();

    private void Awake()
    {
        instance = this;
    }
    #region 战斗操作
    /// <summary>
    /// InitSkillButton compares these values as ints with RefSkillInfo.skillButtonType, so the
    /// numbers must match the data table.
    /// </summary>
    public enum SkillBtnType
    {
        Click = 1,       //单击技能
        Ballistic = 2,   //弹道型技能（拖动选方向）
        Range = 3,       //范围型(拖动选范围)
        Continuous = 4,  //边走边放(拖动选方向)
    }

    /// <summary>
    /// 初始化按键摇杆等相关功能
    /// </summary>
    public void Init(PlayerCtrl playerCtrl, List<int> customSkillList = null)
    {
        // A null list becomes an empty one, so no skill buttons are created but the rest of the
        // setup still runs.
        if (customSkillList == null)
        {
            customSkillList = new List<int>();
        }
        DebugGame.Log("<Color=Cyan>初始化技能个数:" + customSkillList .Count+"</Color>");

        // The passive-skill choice button is hidden only when the listener's guide flag is true
        // and the user's guide flag equals 1.
        if (MyIOPhotonListener.instance.IsOpenGuid == true && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            CommonFunction.SetObjActive(UI_randomPassiveObj,false);
        }

        // The controller must be stored before InitSkillButton runs, because that method adds its
        // skill components to this controller's GameObject.
        myPlayerCtrl = playerCtrl;
        playerMoveJS.onMoveStart = myPlayerCtrl.JoyStickMoveStart;
        playerMoveJS.onTouchEnd = myPlayerCtrl.JoyStickMoveEnd;
        playerMoveJS.onMove = myPlayerCtrl.JoyStickControlMove;
        playerMoveJS._isUnityAxis = true;

        InitSkillButton(customSkillList);
        
        //技能取消
        UnityEngine.Events.UnityAction<BaseEventData> SkillCacelCallBackEnter =
            new UnityEngine.Events.UnityAction<BaseEventData>(SkillCancelPointEnter);
        // Two entries are added to the EventTrigger on skillCancel_T, so that object needs an
        // EventTrigger component; enter and exit each call a handler that updates inSkillCancel
        // and sends it to the skills.
        EventTrigger.Entry SkillCacelEntryEnter = new EventTrigger.Entry();
        SkillCacelEntryEnter.eventID = EventTriggerType.PointerEnter;
        SkillCacelEntryEnter.callback.AddListener(SkillCacelCallBackEnter);
        skillCancel_T.GetComponent<EventTrigger>().triggers.Add(SkillCacelEntryEnter);
        UnityEngine.Events.UnityAction<BaseEventData> SkillCacelCallBackExit =
            new UnityEngine.Events.UnityAction<BaseEventData>(SkillCancelPointExit);
        EventTrigger.Entry SkillCacelEntryExit = new EventTrigger.Entry();
        SkillCacelEntryExit.eventID = EventTriggerType.PointerExit;
        SkillCacelEntryExit.callback.AddListener(SkillCacelCallBackExit);
        skillCancel_T.GetComponent<EventTrigger>().triggers.Add(SkillCacelEntryExit);
        // The cancel area starts hidden, and nothing in this class shows it again.
        skillCancel_T.gameObject.SetActive(false);


        //被动技能按钮
        CommonFunction.SetButtonClick(Btn_OpenPassiveSkillInfo,(x)=>
        {
            // _mySkillCount stays zero until UpdateMyPassiveSkillList reports skills, so the info
            // panel cannot open while the player has no passives.
            if (_mySkillCount > 0)
            {
                CommonFunction.SetObjActive(Obj_MyPassiveSkillInfo, true);
                CommonFunction.SetObjActive(Btn_ClosePassiveSkillInfo, true);
            }
                   
        });        
        CommonFunction.SetButtonClick(Btn_ClosePassiveSkillInfo, (x) =>
        {
            CommonFunction.SetObjActive(Obj_MyPassiveSkillInfo, false);
            CommonFunction.SetObjActive(Btn_ClosePassiveSkillInfo, false);
        });

        //表情聊天
        var allFaces = BaseRefDataSingleton<RefExpressionList>.Instance.refList;
        // With no expression rows, the face button is hidden and no face buttons are created.
        if (allFaces.Count>0)
        {
            CommonFunction.SetObjActive(Btn_OpenFace, true);
            CommonFunction.SetButtonClick(Btn_OpenFace, ClickEventOpenFace);
            foreach (var item in allFaces)
            {
                // One button is created per expression row and named after its icon, so the click
                // handler can send go.name as the face id.
                GameObject go = Instantiate(Obj_FaceSubBtn);
                CommonFunction.SetObjActive(go, true);
                go.transform.SetParent(Panel_Face_Sub.transform);
                go.transform.localScale = Vector3.one;
                go.name = item.expressionIcon;
                CommonFunction.SetIcon(go.GetComponent<FaceInGameItemMono>().faceImage, go.name);
                CommonFunction.SetButtonClick(go, (x) =>
                {
                   
                    // Type 1 marks a face in RPC_FaceShow and carries the icon name, sent to all
                    // clients including this one; the handler then toggles Panel_Face and starts
                    // the face cooldown display.
                    PlayerCtrl.LocalPlayerInstance.photonView.RPC("RPC_FaceShow", PhotonTargets.All, 1, go.name);
                    CommonFunction.SetObjActive(Panel_Face, (!Panel_Face.activeSelf));
                    StartCoroutine(FaceBtnCD());
                });
            }
        }
        else
        {
            CommonFunction.SetObjActive(Btn_OpenFace, false);
        }
        CommonFunction.SetButtonClick(Btn_OpenChat, ClickEventOpenChat);
        for (int i = 0; i < all_ChatBtnList.Count; i++)
        {
            // Copying the element into a local gives each lambda its own button; capturing i
            // instead would give every handler the value i has after the loop ends.
            GameObject goChat = all_ChatBtnList[i];
            CommonFunction.SetButtonClick(goChat, (x) =>
            {
                HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(PlayerCtrl.LocalPlayerInstance.ppData.HeroSkinId);
                // The message format is "nickname|heroIcon|buttonText", for example
                // "P1|icon_a|Hi", which AddChatMsg splits back into the name, the head icon and
                // the content.
                string msg = PlayerCtrl.LocalPlayerInstance.ppData.NickName + "|" +
                             heroInfo.refHero.heroIcon + "|" +
                             goChat.GetComponentInChildren<Text>().text;

                // Type 2 marks chat text in RPC_FaceShow, as opposed to type 1 for faces.
                PlayerCtrl.LocalPlayerInstance.photonView.RPC("RPC_FaceShow", PhotonTargets.All, 2, msg);
                CommonFunction.SetObjActive(Panel_Chat, (!Panel_Chat.activeSelf));
                StartCoroutine(ChatBtnCD());
            });
        }
    }
    /// <summary>
    /// 初始化被动
    /// </summary>
    public void InitPassiveSkill(PlayerCtrl _playerCtrl)
    {
        // Hides the choice panel, every passive icon slot and every info row;
        // UpdateMyPassiveSkillList later turns on only the slots it fills.
        CommonFunction.SetObjActive(_randomPassiveObj, false);
        //清空面板技能显示
        foreach (var item in _myPassiveSkillList)
        {
            CommonFunction.SetObjActive(item.skillImage.gameObject, false);
        }
        foreach (var item in _myPassiveSkillInfoList)
        {
            CommonFunction.SetObjActive(item.gameObject, false);
        }
    }
    /// <summary>
    /// 随机生成3个被动技能
    /// </summary>
    public void CreateRandomSkill(PlayerCtrl _playerCtrl)
    {
        // Asks for 3 passive skills and passes the player's current passive id list and the local
        // player; the loop then reads tempReflist[i] for each choice slot, so the result needs at
        // least _randomPassiveSkillList.Count entries or the indexing throws.
        List<RefSkill> tempReflist = BaseRefDataSingleton<RefSkillList>.Instance.GetRandomSkill(MySkillType.PASSIVE, 3, _playerCtrl.ppData.passiveSkillIdList,PlayerCtrl.LocalPlayerInstance);
        for (int i = 0; i < _randomPassiveSkillList.Count; i++)
        {
            RefSkill _refskill = tempReflist[i];
            SkillPassiveCompoent _my_PassiveSkill = _randomPassiveSkillList[i];
            CommonFunction.SetIcon(_my_PassiveSkill.skillImage, _refskill.skillIcon);
            CommonFunction.SetText(_my_PassiveSkill.skillName, _refskill.skillName);
            // Each slot stores the controller and the skill, so SelectPassiveSkill can act using
            // only the clicked object.
            _my_PassiveSkill.SetPlayerCtrl(_playerCtrl);
            _my_PassiveSkill.SetRefSkill(_refskill);
            EventTriggerListener.Get(_my_PassiveSkill.skillButton).onClick = SelectPassiveSkill;
        }
        CommonFunction.SetObjActive(_randomPassiveObj, true);
    }
    /// <summary>
    /// 选择被动技能
    /// </summary>
    private void SelectPassiveSkill(GameObject go)
    {
        // The clicked object must carry a SkillPassiveCompoent; the choice panel is hidden before
        // the skill is applied through the controller that CreateRandomSkill stored.
        SkillPassiveCompoent _skillEvent = go.GetComponent<SkillPassiveCompoent>();
        CommonFunction.SetObjActive(_randomPassiveObj, false);
        _skillEvent.GetPlayerCtrl().SetPassiveSkill(_skillEvent.GetRefSkill());
    }
    /// <summary>
    /// 更新我的被动技能图标
    /// </summary>
    public void UpdateMyPassiveSkillList(PlayerCtrl _playerCtrl,List<int> _mySkill)
    {
        // The count includes ids that have no RefSkill; such a skill leaves its slot at index i
        // unchanged while still counting toward opening the info panel.
        _mySkillCount = _mySkill.Count;
        for (int i = 0; i < _mySkill.Count; i++)
        {
            RefSkill _refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_mySkill[i]);
            if (_refSkill!=null)
            {
                // Needs _myPassiveSkillList and _myPassiveSkillInfoList to have at least
                // _mySkill.Count entries; slots beyond the list are not hidden here, only by
                // InitPassiveSkill.
                SkillPassiveCompoent _my_PassiveSkill = _myPassiveSkillList[i];
                CommonFunction.SetObjActive(_my_PassiveSkill.skillImage.gameObject,true);
                CommonFunction.SetIcon(_my_PassiveSkill.skillImage, _refSkill.skillIcon);

                PassiveSkillInfoMono _infoItem = _myPassiveSkillInfoList[i];
                CommonFunction.SetObjActive(_infoItem.gameObject, true);
                CommonFunction.SetIcon(_infoItem.Img_Icon, _refSkill.skillIcon);
                CommonFunction.SetText(_infoItem.Txt_Des, _refSkill.skillDescribe);
            }           
        }     
    }

    /// <summary>
    /// 初始化技能按钮
    /// _customSkillList候选技能的skillId
    /// </summary>
    void InitSkillButton(List<int> customSkillList = null)
    {
        // Position slot counter. It advances for every skill that has a RefSkillInfo, including
        // one with an unknown button type, whose slot is then left empty; for ids [a, b, c] where
        // b has no info, a uses slot 0 and c uses slot 1.
        int skillIndex = 0;

        foreach (var item in customSkillList)
        {
            // RefSkillInfo decides the button kind and is required; RefSkill only supplies the
            // icon and the type, and when it is missing only an error is logged.
            RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(item);
            RefSkill _refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(item);
            if (_refSkillInfo != null)
            {
                switch (_refSkillInfo.skillButtonType)
                {
                    case (int)SkillBtnType.Click:
                        {
                            GameObject clickSkillButtonProfab = Instantiate(ClickSkillButtonPrefab);
                            clickSkillButtonProfab.SetActive(true);
                            clickSkillButtonProfab.transform.SetParent(transform);
                            clickSkillButtonProfab.transform.localScale = Vector3.one;
                            clickSkillButtonProfab.transform.localPosition = allSkillPos_T[skillIndex].localPosition;
                            // Each button gets its own SkillEventComponent on the player object,
                            // linked both ways: the button stores the component, and the
                            // component's Init receives the button.
                            SkillEventComponent clickSkillCtrl = myPlayerCtrl.gameObject.AddComponent<SkillEventComponent>();
                            var skillcom = clickSkillButtonProfab.GetComponent<SkillJsComponent>();
                            skillcom.skillEventComponent = clickSkillCtrl;
                            allSkillButtonJoystick.Add(skillcom);

                            // Click buttons do not drag; they use only touch start and touch end,
                            // with no onMove.
                            skillcom.Js.isDrag = false;
                            skillcom.Js.onTouchStart = clickSkillCtrl.BeginClickCircleAim;
                            skillcom.Js.onTouchEnd = clickSkillCtrl.ClickSkill;
                            // Subscribes this skill to the cancel-area enter and exit broadcasts.
                            setSkillCancel += clickSkillCtrl.SetInCancel;
                            clickSkillCtrl.Init(_refSkillInfo, skillcom);
                            if (_refSkill != null)
                            {
                                skillcom.skillImage.sprite = CommonFunction.loadSprite(_refSkill.skillIcon);
                                // The hero cover and the normal cover are set to opposite values,
                                // so exactly one of them is active depending on whether the skill
                                // type is HERO.
                                CommonFunction.SetObjActive(skillcom.Obj_HeroSkillCover, _refSkill.skillType == MySkillType.HERO);
                                CommonFunction.SetObjActive(skillcom.Obj_SkillCover, _refSkill.skillType != MySkillType.HERO);
                            }
                            else
                            {
                                DebugGame.LogError("技能" + item + "未配置图标请检查");
                            }
                        }
                        break;
                    case (int)SkillBtnType.Ballistic:
                        {
                            GameObject directionAimSkillJsProfab = Instantiate(DirectionAimSkillJsPrefab);
                            directionAimSkillJsProfab.SetActive(true);
                            directionAimSkillJsProfab.transform.SetParent(transform);
                            directionAimSkillJsProfab.transform.localScale = Vector3.one;
                            directionAimSkillJsProfab.transform.localPosition = allSkillPos_T[skillIndex].localPosition;
                            SkillEventComponent directionAimSkillCtrl = myPlayerCtrl.gameObject.AddComponent<SkillEventComponent>();
                            var skillcom = directionAimSkillJsProfab.GetComponent<SkillJsComponent>();
                            skillcom.skillEventComponent = directionAimSkillCtrl;
                            allSkillButtonJoystick.Add(skillcom);
                            // Ballistic buttons follow the drag: touch start begins aiming, each
                            // move updates the direction, and release ends the aim.
                            skillcom.Js.onTouchStart = directionAimSkillCtrl.TouchStartDirectionAim;
                            skillcom.Js.onMove = directionAimSkillCtrl.InDirectionAim;
                            skillcom.Js.onTouchEnd = directionAimSkillCtrl.TouchEndDirectionAim;
                            setSkillCancel += directionAimSkillCtrl.SetInCancel;
                            directionAimSkillCtrl.Init(_refSkillInfo, skillcom);
                            if (_refSkill != null)
                            {
                                skillcom.skillImage.sprite = CommonFunction.loadSprite(_refSkill.skillIcon);
                                CommonFunction.SetObjActive(skillcom.Obj_HeroSkillCover, _refSkill.skillType == MySkillType.HERO);
                                CommonFunction.SetObjActive(skillcom.Obj_SkillCover, _refSkill.skillType != MySkillType.HERO);

                            }
                            else
                            {
                                DebugGame.LogError("技能" + item + "未配置图标请检查");
                            }
                        }
                        break;
                    case (int)SkillBtnType.Range:
                        {
                            GameObject circleAimSkillJsProfab = Instantiate(CircleAimSkillJsPrefab);
                            circleAimSkillJsProfab.SetActive(true);
                            circleAimSkillJsProfab.transform.SetParent(transform);
                            circleAimSkillJsProfab.transform.localScale = Vector3.one;
                            circleAimSkillJsProfab.transform.localPosition = allSkillPos_T[skillIndex].localPosition;
                            SkillEventComponent circleAimSkillCtrl = myPlayerCtrl.gameObject.AddComponent<SkillEventComponent>();
                            var skillcom = circleAimSkillJsProfab.GetComponent<SkillJsComponent>();
                            skillcom.skillEventComponent = circleAimSkillCtrl;
                            allSkillButtonJoystick.Add(skillcom);
                            // Range buttons use the same three phases, start, move and release,
                            // for the circle aim.
                            skillcom.Js.onTouchStart = circleAimSkillCtrl.BeginCircleAim;
                            skillcom.Js.onMove = circleAimSkillCtrl.InCircleAim;
                            skillcom.Js.onTouchEnd = circleAimSkillCtrl.TouchUpCircleAim;
                            setSkillCancel += circleAimSkillCtrl.SetInCancel;
                            circleAimSkillCtrl.Init(_refSkillInfo, skillcom);
                            if (_refSkill != null)
                            {
                                skillcom.skillImage.sprite = CommonFunction.loadSprite(_refSkill.skillIcon);
                                CommonFunction.SetObjActive(skillcom.Obj_HeroSkillCover,_refSkill.skillType == MySkillType.HERO);
                                CommonFunction.SetObjActive(skillcom.Obj_SkillCover,_refSkill.skillType != MySkillType.HERO);
                            }
                            else
                            {
                                DebugGame.LogError("技能" + item + "未配置图标请检查");
                            }
                        }
                        break;
                    case (int)SkillBtnType.Continuous:
                        {
                            GameObject walkingAimSkillJsProfab = Instantiate(WalkingAimSkillJsPrefab);
                            walkingAimSkillJsProfab.SetActive(true);
                            walkingAimSkillJsProfab.transform.SetParent(transform);
                            walkingAimSkillJsProfab.transform.localScale = Vector3.one;
                            walkingAimSkillJsProfab.transform.localPosition = allSkillPos_T[skillIndex].localPosition;
                            SkillEventComponent walkingAimSkillCtrl = myPlayerCtrl.gameObject.AddComponent<SkillEventComponent>();
                            var skillcom = walkingAimSkillJsProfab.GetComponent<SkillJsComponent>();
                            skillcom.skillEventComponent = walkingAimSkillCtrl;
                            allSkillButtonJoystick.Add(skillcom);
                            // Walking-aim buttons also use start, move and release callbacks for
                            // aiming while moving.
                            skillcom.Js.onTouchStart = walkingAimSkillCtrl.TouchStartWalkingAim;
                            skillcom.Js.onMove = walkingAimSkillCtrl.InWalkingAim;
                            skillcom.Js.onTouchStart = walkingAimSkillCtrl.TouchStartWalkingAim;
                            skillcom.Js.onTouchEnd = walkingAimSkillCtrl.TouchUpWalkingAim;
                            setSkillCancel += walkingAimSkillCtrl.SetInCancel;
                            walkingAimSkillCtrl.Init(_refSkillInfo, skillcom);
                            if (_refSkill != null)
                            {
                                skillcom.skillImage.sprite = CommonFunction.loadSprite(_refSkill.skillIcon);
                                CommonFunction.SetObjActive(skillcom.Obj_HeroSkillCover,_refSkill.skillType == MySkillType.HERO);
                                CommonFunction.SetObjActive(skillcom.Obj_SkillCover,_refSkill.skillType != MySkillType.HERO);
                            }
                            else
                            {
                                DebugGame.LogError("技能" + item + "未配置图标请检查");
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Incremented only inside the RefSkillInfo check, so a skill without info uses no
                // position.
                skillIndex++;
            }
        }
        //引导检测
        MyGameManager.Instance.UpdateGuidTest();
    }
    #endregion

    /// <summary>
    /// 技能取消进入区域
    /// </summary>
    void SkillCancelPointEnter(BaseEventData t)
    {
        // Sends true to every subscribed skill; the null check skips the call when no skill button
        // was created.
        inSkillCancel = true;
        if (setSkillCancel != null)
        {
            setSkillCancel(inSkillCancel);
        }
    }

    /// <summary>
    /// 技能取消离开区域
    /// </summary>
    void SkillCancelPointExit(BaseEventData t)
    {
        inSkillCancel = false;
        if (setSkillCancel != null)
        {
            setSkillCancel(inSkillCancel);
        }
    }
    
    /// <summary>
    /// 重置所有技能的CD,玩家死亡或使用回城时用
    /// </summary>
    public void ResetAllSkillCDTime()
    {
        for (int i = 0; i < allSkillButtonJoystick.Count; i++)
        {
            // Resets the cooldown of every button except the one whose skill id is 6006, which
            // keeps its timer; each entry needs a skillEventComponent with skillInfo set.
            if (allSkillButtonJoystick[i].skillEventComponent.skillInfo.skillId != 6006)
            {
                allSkillButtonJoystick[i].skillClock.ReSetClick();
            }
        }
    }

    /// <summary>
    /// 设置沉默状态
    /// </summary>
    /// <param name="isSilence"></param>
    public void SilenceAllSkill(bool isSilence)
    {
        // The flag is stored for any player, but the button visuals change only when myPlayerCtrl
        // is the local player instance.
        inSilence = isSilence;

        //玩家本身
        if (myPlayerCtrl.PlayerID == PlayerCtrl.LocalPlayerInstance.PlayerID)
        {
            for (int i = 0; i < allSkillButtonJoystick.Count; i++)
            {
                if (allSkillButtonJoystick[i].slienceShow_Trans != null)
                {
                    allSkillButtonJoystick[i].slienceShow_Trans.gameObject.SetActive(isSilence);
                }
                if (allSkillButtonJoystick[i].Js != null)
                {
                    // A button with a joystick is silenced through SetSlient; a button without one
                    // has its plain button disabled instead.
                    allSkillButtonJoystick[i].Js.SetSlient(isSilence);
                }
                else
                {
                    //AI 没有JS组件搜索
                    allSkillButtonJoystick[i].skillButton.enabled = !isSilence;
                }
            }
        }
    }

    #region 表情聊天
    /// <summary>
    /// 打开表情
    /// </summary>
    public void ClickEventOpenFace(GameObject go)
    {
        // Toggles the face panel and closes the chat panel if it is open, so opening one panel
        // through these handlers closes the other.
        CommonFunction.SetObjActive(Panel_Face,!Panel_Face.activeSelf);
        if (Panel_Chat.activeSelf)
        {
            CommonFunction.SetObjActive(Panel_Chat, !Panel_Chat.activeSelf);
        }
    }
    /// <summary>
    /// 打开聊天
    /// </summary>
    public void ClickEventOpenChat(GameObject go)
    {
        CommonFunction.SetObjActive(Panel_Chat,!Panel_Chat.activeSelf);
        if (Panel_Face.activeSelf)
        {
            CommonFunction.SetObjActive(Panel_Face, !Panel_Face.activeSelf);
        }
    }

    /// <summary>
    /// 添加聊天信息
    /// </summary>
    public void AddChatMsg(string msg)
    {
        // Expects at least three '|'-separated fields; with fewer, an error is logged and nothing
        // is shown, and any extra fields are ignored.
        string[] strarr = msg.Split('|');
        if (strarr.Length<3)
        {
            DebugGame.LogError("聊天传送内容有误！");
            return;
        }
        //两个了，回收第一个
        if (chatItemList.Count == 2)
        {
            // With two items already shown, the oldest leaves the queue to make room.
            GameObject firstGo = chatItemList.Dequeue();

            // True when the oldest item is still visible, meaning its own fade has not yet
            // recycled it.
            bool wasDestroyed = firstGo.activeSelf;
            if (wasDestroyed)
            {
                ChatInGameItemMono firstChat = firstGo.GetComponent<ChatInGameItemMono>();
                // Only a fully opaque item gets a new 0.5 s fade; an item that is already fading
                // keeps its running tween, which recycles it when it completes.
                if (firstChat.canvasGroup.alpha>=1)
                {
                    firstChat.tweener.Kill();
                    firstChat.tweener = DOTween.To(() => firstChat.canvasGroup.alpha,
                        x => firstChat.canvasGroup.alpha = x, 0, 0.5f)
                        .OnComplete(()=> { RecycleChatItem(firstChat.gameObject); });
                }

                // The remaining item moves up to slot 1 over 0.5 s; the Count == 1 block below
                // then also runs for it.
                GameObject firstItem = chatItemList.Peek();
                ChatInGameItemMono firstItemMono = firstItem.GetComponent<ChatInGameItemMono>();
                firstItemMono.transform.DOLocalMove(chatShowPosList[1].localPosition, 0.5f);
            }
        }
        //一个也往前移动
        if (chatItemList.Count==1)
        {
            // With one item left, a visible item moves to slot 1, and an item that was already
            // recycled is dropped from the queue.
            GameObject firstItem = chatItemList.Peek();
            if (firstItem.activeSelf)
            {
                ChatInGameItemMono firstItemMono = firstItem.GetComponent<ChatInGameItemMono>();
                firstItemMono.transform.DOLocalMove(chatShowPosList[1].localPosition, 0.5f);
            }
            else
            {
                chatItemList.Dequeue();
            }
        }

        // The new item appears at slot 0, fully opaque, and grows from the 0.5 scale set in
        // GetOneChatItem to 1 with an OutBack ease; it waits showTime seconds, then fades over 0.5
        // s and is recycled. For example, with a showTime of 3 it is fully visible for 3 s and
        // gone at about 3.5 s.
        GameObject go = GetOneChatItem();
        ChatInGameItemMono chatItemMono = go.GetComponent<ChatInGameItemMono>();
        chatItemMono.nameText.text = strarr[0];
        CommonFunction.SetIcon(chatItemMono.headImage, strarr[1]);
        chatItemMono.chatContentText.text = strarr[2];
        chatItemMono.canvasGroup.alpha = 1;
        go.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        chatItemMono.transform.localPosition= chatShowPosList[0].localPosition;
        chatItemMono.tweener = DOTween.To(() => chatItemMono.canvasGroup.alpha,
         x => chatItemMono.canvasGroup.alpha = x, 0, 0.5f).SetDelay(chatItemMono.showTime)
         .OnComplete(() => { RecycleChatItem(go); });
        // Enqueued last, so the queue stays in oldest-first order.
        chatItemList.Enqueue(go);
    }
    /// <summary>
    /// Reuses a pooled item when one exists and otherwise instantiates a new one; both paths parent
    /// it under Panel_ChatShow, set scale 0.5 for the grow-in and activate it.
    /// </summary>
    GameObject GetOneChatItem()
    {
        GameObject go = null;
        if (chatItemPool.Count>0)
        {
            go = chatItemPool.Dequeue();
            go.transform.SetParent(Panel_ChatShow.transform);
            go.transform.localScale = Vector3.one * 0.5f;
            go.SetActive(true);
        }
        else
        {
            go = Instantiate(Obj_ChatShowItem);
            go.transform.SetParent(Panel_ChatShow.transform);
            go.transform.localScale = Vector3.one * 0.5f;
            go.SetActive(true);
        }
        return go;
    }
    private void RecycleChatItem(GameObject go)
    {
        // Deactivating the item is what lets AddChatMsg use activeSelf to recognise recycled items
        // still in chatItemList.
        go.SetActive(false);
        chatItemPool.Enqueue(go);
    }
    /// <summary>
    /// Shows the chat display for 3 seconds and then hides it.
    /// </summary>
    IEnumerator OpenChatPanel()
    {
        Panel_ChatShow.SetActive(true);
        yield return new WaitForSeconds(3);
        Panel_ChatShow.SetActive(false);
    }
    public void AI_FaceShow(PlayerCtrl ai_PC)
    {
        var allFaces = BaseRefDataSingleton<RefExpressionList>.Instance.refList;
        // Unity's integer Random.Range excludes its maximum, so the index runs from 0 to Count-1;
        // the face is sent through the AI player's own photonView as type 1.
        int radomFaceIndex= Random.Range(0, allFaces.Count);
        ai_PC.photonView.RPC("RPC_FaceShow", PhotonTargets.All, 1, allFaces[radomFaceIndex].expressionIcon);
    }
    /// <summary>
    /// Counts down from ChatCD_Time once per frame and clamps at 0; with a time of 3 and 1.5 s
    /// elapsed, the text reads "1.5" and fillAmount is 1.5/3 = 0.5. The do-while runs for at least
    /// one frame and hides FaceCD_Root once the counter reaches 0.
    /// </summary>
    IEnumerator FaceBtnCD()
    {
        FaceCD_Root.gameObject.SetActive(true);
        var counter = (float)ChatCD_Time;
        do
        {
            counter -= Time.deltaTime;
            if (counter < 0)
            {
                counter = 0;
            }
            FaceCD_Text.text = counter.ToString("F1");
            FaceCD_Image.fillAmount = (float)((float)counter / (float)ChatCD_Time);
            yield return new WaitForEndOfFrame();
        } while (counter > 0);
        FaceCD_Root.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs the same countdown as FaceBtnCD, but drives the chat button's cooldown display.
    /// </summary>
    IEnumerator ChatBtnCD()
    {
        ChatCD_Root.gameObject.SetActive(true);
        var counter = (float)ChatCD_Time;
        do
        {
            counter -= Time.deltaTime;
            if (counter < 0)
            {
                counter = 0;
            }
            ChatCD_Text.text = counter.ToString("F1");
            ChatCD_Image.fillAmount = (float)((float)counter / (float)ChatCD_Time);
            yield return new WaitForEndOfFrame();
        } while (counter > 0);
        ChatCD_Root.gameObject.SetActive(false);
    }
    #endregion

}
