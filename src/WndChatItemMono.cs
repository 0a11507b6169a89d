/*
 * One chat or horn message row. LoadHornData fills the avatar, name, message, sex marker and rank
 * name from a ChatHornInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndChatItemMono : BaseMono
{
    public Text Tex_Content;
    public Text Tex_Name;
    public Text Tex_Rank;
    public Image Img_Icon;
    public GameObject Obj_Man;
    public GameObject Obj_Women;
    public GameObject Obj_Secret;

    public void LoadHornData(ChatHornInfo _info)
    {
        // userSex picks one of three marker objects: 0 shows Obj_Secret, 1 shows Obj_Man and 2
        // shows Obj_Women. Any other value hides all three.
        CommonFunction.SetObjActive(Obj_Secret, _info.userSex == 0);
        CommonFunction.SetObjActive(Obj_Man, _info.userSex == 1);
        CommonFunction.SetObjActive(Obj_Women, _info.userSex == 2);
        CommonFunction.SetIcon(Img_Icon, _info.roleIcon);
        CommonFunction.SetText(Tex_Name, _info.roleName);
        CommonFunction.SetText(Tex_Content, _info.sendMsg);
        // The rank name is looked up in RefRankList from playerRanking; when no row is found,
        // Tex_Rank keeps whatever text it already had.
        RefRank refRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_info.playerRanking);
        if (refRank != null)
            CommonFunction.SetText(Tex_Rank, refRank.rankName);
    }
}
