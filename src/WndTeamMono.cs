/*
 * Holds the team window references read by WndTeam. These are the tabs, member slots, friend and
 * chat grids with templates and scrollbar, and chat input. They also include the back, send,
 * fight, invite and ready buttons, and the buff icons with their hold-to-show panels and remaining
 * time texts.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 组队界面.
/// </summary>
public class WndTeamMono:BaseMono
{
    public List<teamToggleInfo> toggleList;
    /// <summary>
    /// Fixed slots; SetTeamItemList wraps slot i for team member i.
    /// </summary>
    public List<WndTeamItemMono> teamList;

    public GameObject friendGrid;
    public WndTeamFriendItemMono friendPrefab;
    public GameObject chatGrid;
    public WndChatItemMono chatPrefab;
    /// <summary>
    /// ChatGridPosUpdate sets this to 0 after each new chat message.
    /// </summary>
    public Scrollbar Obj_ChatScrollbar;

    public InputField chatInput;

    public GameObject backBtn;
    public GameObject sendBtn;
    public GameObject fightBtn;

    public GameObject Btn_Invite;
    public GameObject Btn_InviteDisable;
    public Text Txt_Invite;
    public GameObject btnReady;
    public GameObject btnCancelReady;

    public GameObject GoldBuffObj;
    public GameObject ExpBuffObj;
    public GameObject Panel_Gold;
    public GameObject Panel_Exp;
    public Text RemainGoldTxt;
    public Text RemainExpTxt;

    public float modelScale;
}

/// <summary>
/// Serializable tab entry; WndTeam binds teamObj to switch the friend list to teamType.
/// </summary>
[Serializable]
public class teamToggleInfo
{
    public teamToggleType teamType;
    public GameObject teamObj;
    public GameObject toggleObj;
}
