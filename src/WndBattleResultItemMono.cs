/*
 * One row in the battle result list, with a rank image or text, avatar, three skill icons plus one
 * more, name, score, kill, death and assist texts, an achievement icon, follow, like and report
 * buttons, and a self marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndBattleResultItemMono : BaseMono
{
    //排名可为空
    public Image battleRank;
    public Text txtBattleRank;

    //头像必须有
    public Image playerIcon;

    //技能是可有可无的
    public Image playerSkill_1;
    public Image playerSkill_2;
    public Image playerSkill_3;
    public Image playerSkill_tf;

    //昵称必须有
    public Text playerName;
    //积分必须有
    public Text battleScoreText;
    //杀人是可有可无的
    public Text battleKillNumText;
    //死於非命是可有可无的
    public Text battleBeKillNumText;
    //助攻是可有可无的
    public Text battleAssistNumText;
    //五杀是可有可无的
    public Image achieveIcon;
    //关注按钮是可有可无的
    public GameObject followBtn;
    //自己二个字是可有可无的
    public GameObject selfText;
    //点赞按钮是可有可无的
    public GameObject niceBtn;
    //举报按钮必须有
    public GameObject reportBtn;

    /// <summary>
    /// Four more GameObjects that this class gives no behavior of its own.
    /// </summary>
    public GameObject objImgRank1;
    public GameObject objImgRank2;
    public GameObject objImgRank3;
    public GameObject objImgDouble;
}
