/*
 * Summon book window. OnOpen plays the opening animation, subscribes to currency broadcasts and
 * fills the gold, crystal and book balances. DelayInit then builds one ItemChestMono per
 * RefSummonBookList entry and selects the first. Selecting a book records it in _curItemMono and
 * _curBookInfo, highlights it, shows its model, chooses between the open and buy panels, and fills
 * the reward rows. The buy and open buttons pass _curBookInfo to SubWndSummonBookBuy, and both row
 * lists are pools that grow as needed and hide surplus rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WndSummon : BaseWndSingleton<WndSummon, WndSummonMono>
{
    private Animator Anim;

    //处理数量不确定的item
    private List<ItemChestMono> itemList;
    private List<WndSummonBookRewardItemMono> itemRewardList;

    //当前显示的描述信息
    RefSummonBook _curBookInfo;
    ItemChestMono _curItemMono;

    public WndSummon()
    {

    }

    public override void OnInit(GameObject _wnd)
    {
        // Both pools are created once per window instance here and persist across open and close.
        isAddUiStack = false;
        itemList = new List<ItemChestMono>();
        itemRewardList = new List<WndSummonBookRewardItemMono>();

        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(mono.Btn_Back, delegate
        {
            this.OnClose();
        });

        CommonFunction.SetButtonClick(mono.goSecretShopObj, OnGoShopClick);

        // PlayAnim depends on this Animator, so OnInit must run before OnOpen.
        Anim = this.mono.gameObject.GetComponent<Animator>();
        CommonFunction.SetButtonClick(mono.btnBuy, OnClickBuy);
        CommonFunction.SetButtonClick(mono.btnOpen, OnClickOpen);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        PlayAnim();

        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshSummomCurrency, OnCurrencyRefresh);
        // Called once directly so the balances show at once rather than waiting for the first
        // broadcast.
        this.OnCurrencyRefresh(null);

        this.DelayInit();
    }

    public override void OnClose()
    {
        base.OnClose();

        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshSummomCurrency);
    }

    void OnGoShopClick(GameObject go)
    {
        WndCommon.Instance.OnGoShopClick();//打开商城主页
        WndShop.Instance.OpenToSecret(OnOpen);//打开商城二级确保返回能调到书界面
    }

    private void OnClickBuy(GameObject go)
    {
        // The dialog is opened before SetData. false selects buy mode, while OnClickOpen passes
        // true for open mode; before any book is selected, _curBookInfo is null.
        SubWndSummonBookBuy.Instance.OnOpen();
        SubWndSummonBookBuy.Instance.SetData(false, _curBookInfo);
    }

    private void OnClickOpen(GameObject go)
    {
        SubWndSummonBookBuy.Instance.OnOpen();
        SubWndSummonBookBuy.Instance.SetData(true, _curBookInfo);
    }

    public void PlayAnim()
    {
        Anim.Play("Open");
    }

    public void OnCurrencyRefresh(params object[] _temp)
    {
        CommonFunction.SetText(mono.txtCurrencyGold, MgrLogin.Instance.UserInfo.GoldCoin.ToString());
        CommonFunction.SetText(mono.txtCurrencyDiamond, MgrLogin.Instance.UserInfo.Crystals.ToString());
        CommonFunction.SetText(mono.txtCurrencyBook, MgrCurrency.Instance.GetCurrencyValueByCurrencyType(4).ToString());
    }

    public void SetAnimEnable(bool isShow)
    {
        CommonFunction.SetObjActive(mono.Obj_Anim, isShow);
    }

    /// <summary>
    /// Reads the book data from the clicked row itself, so pooled rows that were refilled report
    /// their current book.
    /// </summary>
    private void OnBookItemClick(GameObject obj)
    {
        ItemChestMono _mono = obj.GetComponent<ItemChestMono>();
        RefreshShowBook(_mono, _mono.GetCurInfo());
    }

    public void RefreshShowBookInfo()
    {
        // Re-runs the display for the current selection; it does nothing before a first selection.
        if (_curItemMono != null && _curBookInfo != null)
        {
            RefreshShowBook(_curItemMono, _curBookInfo);
        }
    }

    private void RefreshShowBook(ItemChestMono _item, RefSummonBook _info)
    {
        //当前书
        _curItemMono = _item;
        _curBookInfo = _info;

        //处理动画
        for (int i = 0; i < itemList.Count; i++)
        {
            // Every row's chosen marker is cleared first, then only the selected row is marked.
            ItemChestMono _curMono = itemList[i];
            CommonFunction.SetObjActive(_curMono.isChosenObj, false);
        }
        CommonFunction.SetObjActive(_item.isChosenObj, true);


        CommonFunction.SetText(mono.summonBookText, _info.bookName);

        //默认关闭
        CommonFunction.SetObjActive(mono.objPanelBuy, false);
        // All six panels and buttons start hidden, so each branch below only switches on what it
        // needs and nothing from an earlier selection stays visible.
        CommonFunction.SetObjActive(mono.objPanelOpen, false);
        CommonFunction.SetObjActive(mono.btnBuy, false);
        CommonFunction.SetObjActive(mono.btnBuyDisable, false);
        CommonFunction.SetObjActive(mono.btnOpen, false);
        CommonFunction.SetObjActive(mono.btnOpenDisable, false);

        // Only the model whose bookId matches the selected book is shown; null entries are
        // skipped.
        for (int i = 0; i < mono.SummonBookModelList.Count; i++)
        {
            BookTypeInfo _info1 = mono.SummonBookModelList[i];
            if (_info1 != null)
            {
                if (_info1.bookId == _info.bookId)
                    CommonFunction.SetObjActive(_info1.bookPrefab, true);
                else
                    CommonFunction.SetObjActive(_info1.bookPrefab, false);
            }
        }

        ItemInfo item = MgrItem.Instance.GetItemInfoByItemId(_info.bookId);
        // Owned books (count above 0) get the open panel with the active open button. Unowned
        // books with bookIsBuy 0 get the open panel with the disabled open button, and the rest
        // get the buy panel.
        if (item != null && item.count > 0) //有此书
        {
            CommonFunction.SetObjActive(mono.objPanelOpen, true);
            CommonFunction.SetObjActive(mono.btnOpen, true);
        }
        else
        {
            if (_info.bookIsBuy == 0)   //书不可购买
            {
                CommonFunction.SetObjActive(mono.objPanelOpen, true);
                CommonFunction.SetObjActive(mono.btnOpenDisable, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.objPanelBuy, true);
                // bookBuyType serves both as the RefItem id for the price icon and, below, as a
                // CoinType value.
                RefItem _refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_info.bookBuyType);
                if (_refItem != null)
                {
                    CommonFunction.SetIcon(mono.imgCurrency, _refItem.itemIcon);
                    CommonFunction.SetText(mono.txtCurrencyValue, _info.bookBuyValue.ToString());
                }
                else
                {
                    DebugGame.Log("请确认配置数据是否正确！", DebugColor.Red);
                }

                // Example: bookBuyValue 500 with 300 gold shows btnBuyDisable, and with 600 gold
                // shows btnBuy. A bookBuyType that is neither Gold nor Diamond leaves both buy
                // buttons hidden.
                if (_info.bookBuyType == (int)CoinType.Gold)
                {
                    if (MgrLogin.Instance.UserInfo.GoldCoin >= _info.bookBuyValue)
                        CommonFunction.SetObjActive(mono.btnBuy, true);
                    else
                        CommonFunction.SetObjActive(mono.btnBuyDisable, true);
                }
                else if (_info.bookBuyType == (int)CoinType.Diamond)
                {
                    if (MgrLogin.Instance.UserInfo.Crystals >= _info.bookBuyValue)
                        CommonFunction.SetObjActive(mono.btnBuy, true);
                    else
                        CommonFunction.SetObjActive(mono.btnBuyDisable, true);
                }
            }
        }

        _item.SetData(_info);

        //动态生成
        string[] ss = _curBookInfo.bookReward.Split(';');
        // bookReward is a ';'-separated list of "type:id:count" entries, one reward row each;
        // "a;b;c" yields three rows.
        int newCount = ss.Length;
        int curCount = itemRewardList.Count;
        for (int i = 0; i < newCount; i++)
        {
            string _item1 = ss[i];
            // An index past the pool creates a row from itemPrefab under itemGrid; otherwise the
            // existing row is reactivated and refilled.
            if (i > curCount - 1)
            {
                GameObject _item2 = CommonFunction.GetItemWnd(this.mono.itemGrid.gameObject, this.mono.itemPrefab.gameObject);
                WndSummonBookRewardItemMono _mono = _item2.GetComponent<WndSummonBookRewardItemMono>();

                CommonFunction.SetObjActive(_mono.gameObject, true);
                _mono.SetData(_item1);
                itemRewardList.Add(_mono);
            }
            else
            {
                CommonFunction.SetObjActive(itemRewardList[i].gameObject, true);

                itemRewardList[i].SetData(_item1);
            }
        }
        // Rows left over from a book with more rewards are hidden, not destroyed.
        for (int i = newCount; i < curCount; i++)
        {
            itemRewardList[i].Hide();
        }
    }

    /// <summary>
    /// Can run on every open. Existing rows are reused and refilled, new ones are created when the
    /// table grows, and surplus ones are hidden. Each row has its chosen marker cleared and its
    /// click handler set.
    /// </summary>
    public void DelayInit()
    {
        List<RefSummonBook> list = BaseRefDataSingleton<RefSummonBookList>.Instance.refList;
        int newCount = list.Count;
        int curCount = itemList.Count;
        //InitializeSummonBook
        for (int i = 0; i < newCount; i++)
        {
            RefSummonBook _item = list[i];
            if (i > curCount - 1)
            {
                GameObject _item2 = CommonFunction.GetItemWnd(this.mono.itemChest_Grid, this.mono.itemChest_Prefab);
                ItemChestMono _mono = _item2.GetComponent<ItemChestMono>();

                CommonFunction.SetObjActive(_mono.gameObject, true);
                CommonFunction.SetObjActive(_mono.isChosenObj, false);
                _mono.SetData(_item);
                CommonFunction.SetButtonClick(_mono.gameObject, OnBookItemClick);
                itemList.Add(_mono);
            }
            else
            {
                CommonFunction.SetObjActive(itemList[i].gameObject, true);
                CommonFunction.SetObjActive(itemList[i].isChosenObj, false);
                itemList[i].SetData(_item);

                CommonFunction.SetButtonClick(itemList[i].gameObject, OnBookItemClick);
            }
        }
        for (int i = newCount; i < curCount; i++)
        {
            itemList[i].Hide();
        }
        // Selects the first book by default. itemList[0] exists whenever the table has entries,
        // since the loop above filled index 0.
        if (list.Count > 0)
        {
            OnBookItemClick(itemList[0].gameObject);
        }
    }
}
