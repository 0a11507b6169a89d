/*
 * One friend list row, with a selection toggle object, avatar, level, name, rank icon, and objects
 * for the playing, online, offline and new message states.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndChatFriendItemMono: BaseMono
{
    public GameObject togChoose;
    public Image imgUserIcon;
    public Text txtUserLvl;
    public Text txtUserName;
    public Image imgUserRankIcon;
    public GameObject objPlay;
    public GameObject objOnLine;
    public GameObject objOffLine;
    public GameObject objNewMessage;
}
