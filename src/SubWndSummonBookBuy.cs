/*
 * Popup for buying or opening a summon book. SetData stores the book and, in buy mode, fills up to
 * two payment options from the book's cost entries, then sets the title and description for
 * certain book ids. The buy button and the open button share one handler, which requests a summon
 * for the stored book id. That handler does nothing until SetData has given it a book.
 */
using UnityEngine;
using System.Collections.Generic;
using IO.Operations;

public class SubWndSummonBookBuy : BaseWndSingleton<SubWndSummonBookBuy, WndSummonBookBuyMono>
{
    private RefSummonBook _summonBookInfo;
    private List<WndSummonBookRewardItemMono> itemList;
    #region [Override]
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        itemList = new List<WndSummonBookRewardItemMono>();
        CommonFunction.SetButtonClick(mono.btnClose, OnClickClose);
        CommonFunction.SetButtonClick(mono.objBtnBg, OnClickClose);
        CommonFunction.SetButtonClick(mono.objBtnBuy, OnClickBuyOrOpen);
        CommonFunction.SetButtonClick(mono.objBtnOpen, OnClickBuyOrOpen);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }
    #endregion
    #region [Method]

    /// <summary>
    /// In open mode the call only logs and stores the book. None of the popup's objects are
    /// changed.
    /// </summary>
    public void SetData(bool _isOpen, RefSummonBook _bookInfo)
    {
        _summonBookInfo = _bookInfo;
        if (_isOpen)
        {
            LogHelper.Log("打开宝箱");
        }
        else
        {
            LogHelper.Log("购买宝箱");
            CommonFunction.SetObjActive(mono.objBtnBuy, true);
            CommonFunction.SetObjActive(mono.objBtnOpen, false);
            // Each cost entry is an "itemId:price" string. For example, "3:120" shows item 3's
            // icon with the price text "120".
            if (_bookInfo.costWay.Count > 1)
            {
                CommonFunction.SetObjActive(mono.buyObj_1, true);
                CommonFunction.SetObjActive(mono.buyObj_2, true);
                // Exactly two entries are used in order. With more entries, the two positions come
                // from mono.randomIndex, so its values must be valid indices into costWay.
                if (_bookInfo.costWay.Count == 2)
                {
                    string[] costList1 = _bookInfo.costWay[0].Split(':');
                    RefItem refItemData1 = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(costList1[0]));
                    CommonFunction.SetIcon(mono.buyIcon_1, refItemData1.itemIcon);
                    CommonFunction.SetText(mono.buyPrice_1, costList1[1]);
                    CommonFunction.SetIcon(mono.bugMoneyIcon_1, refItemData1.itemIcon);

                    string[] costList2 = _bookInfo.costWay[1].Split(':');
                    RefItem refItemData2 = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(costList2[0]));
                    CommonFunction.SetIcon(mono.buyMoneyIcon_2, refItemData2.itemIcon);
                    CommonFunction.SetText(mono.buyPrice_2, costList2[1]);
                }
                else
                {
                    string[] costList1 = _bookInfo.costWay[mono.randomIndex[0]].Split(':');
                    RefItem refItemData1 = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(costList1[0]));
                    CommonFunction.SetIcon(mono.buyIcon_1, refItemData1.itemIcon);
                    CommonFunction.SetText(mono.buyPrice_1, costList1[1]);
                    CommonFunction.SetIcon(mono.bugMoneyIcon_1, refItemData1.itemIcon);

                    string[] costList2 = _bookInfo.costWay[mono.randomIndex[1]].Split(':');
                    RefItem refItemData2 = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(costList2[0]));
                    CommonFunction.SetIcon(mono.buyMoneyIcon_2, refItemData2.itemIcon);
                    CommonFunction.SetText(mono.buyPrice_2, costList2[1]);
                }
                
                
            }
            else
            {
                // With one or no cost entry, both payment panels are hidden.
                CommonFunction.SetObjActive(mono.buyObj_1, false);
                CommonFunction.SetObjActive(mono.buyObj_2, false);
            }
            
            // Only these three book ids get a title and description here. For any other id the
            // text from earlier stays in place.
            if (_bookInfo.bookId == 120051)
            {
                CommonFunction.SetText(mono.txtTitle, "限定召唤书I");
                CommonFunction.SetText(mono.txtDes, "简单召唤，获取更多角色");
            }
            if (_bookInfo.bookId == 150051)
            {
                CommonFunction.SetText(mono.txtTitle, "限定召唤书II");
                CommonFunction.SetText(mono.txtDes, "中等召唤，获取更多角色");
            }
            if (_bookInfo.bookId == 200065)
            {
                CommonFunction.SetText(mono.txtTitle, "限定召唤书III");
                CommonFunction.SetText(mono.txtDes, "困难召唤，获取更多角色");
            }
        }

    }
    #endregion
    #region [Event]

    private void OnClickClose(GameObject obj)
    {
        OnClose();
    }

    /// <summary>
    /// The same request is sent whether the buy or the open button was clicked.
    /// </summary>
    private void OnClickBuyOrOpen(GameObject obj)
    {
        if (_summonBookInfo != null)
        {
            BaseMgrSingleton<MgrSummon>.Instance.RequestSummnonByBookId(_summonBookInfo.bookId);
        }
    }
    #endregion
}
