/*
 * Holds the references for one in-game chat bubble: canvas group, avatar image, name and content
 * texts, the running tween and how long the bubble stays visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ChatInGameItemMono : MonoBehaviour
{
    [HideInInspector]
    public Tweener tweener;
    //聊天界面
    public CanvasGroup canvasGroup;
    //玩家头像
    public Image headImage;
    //玩家名称
    public Text nameText;
    //聊天内容
    public Text chatContentText;
    [Tooltip("停留时间")]
    public float showTime;
}
