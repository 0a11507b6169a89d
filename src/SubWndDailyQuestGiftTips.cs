/*
 * Shows a tips panel for a single reward string in "type:id:count" form. SetInfo first hides every
 * label object, writes the count, and then, depending on the type, shows one label and sets the
 * shared icon. Regular item types take their name and icon from the reference item list. Hero and
 * skill pieces use fixed icon names and fixed text. Gold and unmatched types show only the count.
 */
using UnityEngine.UI;
using UnityEngine;

public class SubWndDailyQuestGiftTips : BaseSubWndItem<WndDailyQuestGiftTipsMono>
{

    #region 生命周期
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) => { Hide(); });
    }
    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    public void SetInfo(string _strReward)
    {
        // Resets all labels so that a label turned on by an earlier call is not left showing.
        for (int i = 0; i < mono.List_Obj.Count; i++)
        {
            CommonFunction.SetObjActive(mono.List_Obj[i], false);
        }
        string[] items = _strReward.Split(':');
        // The count text is set for every type, including the ones that show no label.
        CommonFunction.SetText(mono.Txt_Count, items[2]);
        switch (int.Parse(items[0]))
        {
            case (int)RefItemTypeEnum.DropItem:
            case (int)RefItemTypeEnum.FunctionItem:
            case (int)RefItemTypeEnum.Props:
                // If the item id is not found, no label is turned on and the icon keeps its
                // previous image.
                RefItem _item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(items[1]));
                if (_item != null)
                {
                    CommonFunction.SetObjActive(mono.List_Obj[0], true);
                    CommonFunction.SetIcon(mono.Img_Icon, _item.itemIcon);
                    CommonFunction.SetText(mono.List_Obj[0].GetComponent<Text>(), _item.itemName);
                }
                break;
            // Index 0, 1 and 2 of List_Obj are used for item, hero piece and skill piece labels,
            // so the list needs at least three entries with a Text component.
            case (int)RefItemTypeEnum.HeroPiece:
                CommonFunction.SetObjActive(mono.List_Obj[1], true);
                CommonFunction.SetIcon(mono.Img_Icon, "Icon_Hero_Piece");
                CommonFunction.SetText(mono.List_Obj[1].GetComponent<Text>(), "英雄碎片");
                break;
            case (int)RefItemTypeEnum.SkillPiece:
                CommonFunction.SetObjActive(mono.List_Obj[2], true);
                CommonFunction.SetIcon(mono.Img_Icon, "Icon_Skill_Piece");
                CommonFunction.SetText(mono.List_Obj[2].GetComponent<Text>(), "技能碎片");
                break;
            case (int)RefItemTypeEnum.GoldItem:
            default:
                break;
        }
    }
}
