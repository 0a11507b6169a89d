/*
 * Holds the invite popup's references: the inviting player's icon, name, level, relation and room
 * type, plus close, ignore, accept and reject buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndInviteMono : BaseMono
{
    //邀请用户信息
    public Image reqUserIcon;
    public Text reqUserName;
    public Text reqUserLevel;
    public Text reqReloation;
    public Text reqRoomType;

    public GameObject closeBtn;

    public GameObject ignoreBtn;

    public GameObject acceptBtn;

    public GameObject rejectBtn;
}
