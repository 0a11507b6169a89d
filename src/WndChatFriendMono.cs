/*
 * Friend chat panel fields: the selected friend's name, current and total friend counts, a grid
 * built from WndChatFriendItemMono rows, a scrolled message grid, and an object shown when there
 * are no friends.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndChatFriendMono : BaseMono
{
    public Text curSelectUserName;
    public Text curFriendCount;
    public Text sumFriendCount;
    public GridLayoutGroup objGrid;
    public WndChatFriendItemMono objItem;
    //本窗口有2个prefab
    public GameObject objLeftPrefab;
    public GameObject objRightPrefab;

    public GameObject objChatScrollview;
    public GridLayoutGroup objChatParents;
    public Scrollbar objChatScrollbar;

    public GameObject objNotFriends;
}
