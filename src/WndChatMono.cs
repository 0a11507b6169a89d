/*
 * Holds the fields for the chat window: back and send buttons, the input field, tab toggles, chat
 * and invite scroll lists with left and right message prefabs, the world panel, an embedded friend
 * chat panel, and horn controls with their buy and show panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WndChatMono : BaseMono
{
    #region FrontPanel
    public GameObject Btn_Back;
    public GameObject Btn_Chat;
    public InputField Input_Chat;
    public List<Toggle> Tog_List;

    public GameObject Obj_LeftPrefab;
    public GameObject Obj_RightPrefab;
    public GameObject Obj_ChatScrollview;
    public GridLayoutGroup Obj_ChatParents;
    public Scrollbar Obj_ChatScrollbar;
    public GameObject Obj_InviteScrollview;
    public GridLayoutGroup Obj_InviteParents;
    public Scrollbar Obj_InviteScrollbar;
    public GameObject Obj_Input;

    //随便搞个东西记录一下判断是不是走了
    public GameObject objPanelWorld;
    /// <summary>
    /// The friend chat panel is reached through this field and is not a separate window entry.
    /// </summary>
    public WndChatFriendMono chatFriendMono;
    public GameObject objPrivateChatNew;

    //小喇叭信息
    public GameObject objPanelHornInfo;
    public GameObject btnHornEnable;
    public GameObject btnHornDisable;
    /// <summary>
    /// Text for the number of horns the player owns.
    /// </summary>
    public Text txtHornCount;
    public GameObject btnBuyHorn;
    //购买面板
    public GameObject objPanelNoHorn;
    public GameObject btnBuyYes;
    public GameObject btnBuyNo;
    public GameObject objPanelNoHornClose;
    //展示面板
    public GameObject objPanelHornShow;
    /// <summary>
    /// Typed as WndChatItemMono, so LoadHornData can fill the horn message that is shown.
    /// </summary>
    public WndChatItemMono hornShowInfoItemmono;
    #endregion
}
