/*
 * Holds the summon book purchase popup's references and defines the reward row used by it and the
 * summon window. WndSummonBookRewardItemMono.SetData parses one "type:id:count" reward string and
 * shows either a currency panel or a fragment panel for it.
 */
using IO.Operations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 召唤之书购买界面.
/// </summary>
public class WndSummonBookBuyMono : BaseMono
{
    public GameObject objTxtBuy;
    public GameObject objTxtOpen;
    public GameObject objBtnBuy;
    public GameObject objBtnBg;
    public GameObject objBtnOpen;
    public Text txtName;
    public Image txtIcon;
    public GameObject btnClose;

    public WndSummonBookRewardItemMono itemPrefab;
    public GridLayoutGroup itemGrid;
    public Image imgCurrency;
    public Text txtCurrencyValue;
    // The two price slots and texts SubWndSummonBookBuy fills; randomIndex picks two of more costs.
    public GameObject buyObj_1;
    public GameObject buyObj_2;
    public Image buyIcon_1;
    public Image bugMoneyIcon_1;
    public Image buyMoneyIcon_2;
    public Text buyPrice_1;
    public Text buyPrice_2;
    public Text txtTitle;
    public Text txtDes;
    public List<int> randomIndex = new List<int>();
}

/// <summary>
/// 召唤之书中得奖品.
/// </summary>
public class WndSummonBookRewardItemMono : BaseMono
{
    public GameObject objPanelCurrency;
    public GameObject objPanelPiece;
    public Image imgCurrencyIcon;
    public Text txtCurrencyValue;
    public Image imgItemIcon;
    public Text txtItemName;
    public Text txtItemCount;

    /// <summary>
    /// 奖励格式 类型:ID:数量
    /// </summary>
    /// <param name="_strReward"></param>
    public void SetData(string _strReward)
    {
        // There must be at least three fields, each parsing as an int, or the indexing or
        // int.Parse throws. "2:105:30" gives type 2, id 105 and count 30; which case then matches
        // depends on RewardItemType's values.
        string[] tInfoArray = _strReward.Split(':');
        int tInfoType = int.Parse(tInfoArray[0]);
        int tInfoId = int.Parse(tInfoArray[1]);
        int tInfoCount = int.Parse(tInfoArray[2]);

        // Both panels are hidden first, so a type matching no case leaves the row blank.
        CommonFunction.SetObjActive(objPanelCurrency, false);
        CommonFunction.SetObjActive(objPanelPiece, false);
        switch (tInfoType) 
        {
            case (int)RewardItemType.Gold:
            case (int)RewardItemType.Ticket:
            case (int)RewardItemType.Diamond:
                RefItem item = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(tInfoId);
                // Currency rewards take their icon from the RefItem with this id. If none is
                // found, the currency panel stays hidden.
                if (item != null)
                {
                    CommonFunction.SetObjActive(objPanelCurrency, true);
                    CommonFunction.SetIcon(imgCurrencyIcon, item.itemIcon);
                    CommonFunction.SetText(txtCurrencyValue, tInfoCount.ToString());
                }
                break;
            case (int)RewardItemType.HeroPiece:
            case (int)RewardItemType.SkillPiece:
            case (int)RewardItemType.FacePiece:
                // Fragment rewards use fixed icons and names. The face fragment branch sets no
                // icon, so imgItemIcon keeps whatever sprite it already had.
                CommonFunction.SetObjActive(objPanelPiece, true);
                if (tInfoType == (int)RewardItemType.HeroPiece) 
                {
                    CommonFunction.SetIcon(imgItemIcon, "Icon_Hero_Piece");
                    CommonFunction.SetText(txtItemName, "英雄碎片");
                }
                else if (tInfoType == (int)RewardItemType.SkillPiece) 
                {
                    CommonFunction.SetIcon(imgItemIcon, "Icon_Skill_Piece");
                    CommonFunction.SetText(txtItemName, "技能碎片");
                }
                else if (tInfoType == (int)RewardItemType.FacePiece)
                {
                    //表情碎片暂无图标
                    CommonFunction.SetText(txtItemName, "表情碎片");
                }
                CommonFunction.SetText(txtItemCount, tInfoCount.ToString());
                break;
        }
    }

    /// <summary>
    /// Deactivates the row; WndSummon's pool hides surplus rows with this and reactivates reused
    /// rows before SetData.
    /// </summary>
    public void Hide() 
    {
        CommonFunction.SetObjActive(this.gameObject, false);
    }
}
