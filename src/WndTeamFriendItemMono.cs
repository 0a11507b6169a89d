/*
 * Holds one friend row's icon, name, level and status texts, invite button, and invited marker
 * with its text.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 组队中好友item.
/// </summary>
public class WndTeamFriendItemMono:BaseMono
{
    public Image friendIcon;
    public Text friendName;
    public Text friendLevel;
    public Text friendStatus;
    public GameObject inviteBtn;

    public GameObject Obj_Invited;
    public Text Txt_Invited;
}
