/*
 * Holds one team member slot: three skill icons, rank image and text, ready and room master
 * markers, name and level, edit button, model anchor, ready buttons and texts, and a background.
 */
using UnityEngine.UI;
using UnityEngine;
using IO.Operations;
using System.Security.Principal;
/// <summary>
/// 组队中玩家item.
/// </summary>
public class WndTeamItemMono:BaseMono
{
    public Image itemSkill_1;
    public Image itemSkill_2;
    public Image itemSkill_3;
    public Image Img_rank;
    public Text Txt_Rank;
    public GameObject Obj_Ready;
    public GameObject Obj_RoomMaster;
    public Text friendName;
    public Text friendLevel;
    public GameObject editBtn;
    public GameObject Obj_ModelAnchors;

    public GameObject isReadyObj;
    public GameObject isReadyCancelObj;
    /// <summary>
    /// WndTeam.OnUpdateWaitTime hides this when the wait time reaches 3.
    /// </summary>
    public GameObject bgObj;
    public GameObject objTxtReady;
    public GameObject objTxtCancelReady;
}
