/*
 * Lets the player pick a head icon from the RefHeadIconList table and save it. WndIcon.OnOpen
 * rebuilds a pooled list of SubWndIconItem rows, one per table entry, and seeds its selected icon
 * from the login user's RoleIcon. Clicking an unlocked row calls back into WndIcon.OnSetSelect,
 * which stores the name and moves the check mark on every row. Confirm then hands that name to
 * MgrLogin.UpdateHeadIcon and closes. A row counts as locked when MgrHero has no HeroInfo for the
 * row's heroId.
 */
using UnityEngine;
using System.Collections.Generic;


public class SubWndIconItem : BaseSubWndItem<WndIconItemMono>
{
    /// <summary>
    /// Icon name of the row's current table entry. SetToggle compares the selected name against it,
    /// and OnClick sends it up.
    /// </summary>
    private string iconName;

    /// <summary>
    /// Table entry last passed to SetData. OnClick reads its heroId, so SetData must run before the
    /// row can be clicked.
    /// </summary>
    RefHeadIcon _curRef;

    public SubWndIconItem()
    {
    }

    #region Base Method

    /// <summary>
    /// 子窗口初始化
    /// </summary>
    /// <param name="_baseWnd"></param>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(
            mono.gameObject,
            OnClick
            );
        // The check mark starts hidden, and SetData decides its real state.
        CommonFunction.SetObjActive(
            mono.Obj_Toggle,
            false
            );

        CommonFunction.SetButtonClick(
            mono.objLock,
            OnClickLock
            );
    }

    /// <summary>
    /// 子窗口打开执行方法
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 子窗口隐藏执行方法
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    #endregion Base Method

    #region Init Method

    public void SetData(RefHeadIcon _refIcon)
    {
        iconName = _refIcon.iconName;
        _curRef = _refIcon;

        CommonFunction.SetIcon(
            mono.Icon,
            _refIcon.iconName
            );
        CommonFunction.SetObjActive(
            mono.Obj_Toggle,
            _refIcon.iconName == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleIcon
            );

        // Rows are reused across opens, so the lock overlay is reset here before the ownership
        // check. Without the reset, a lock from an earlier entry would stay.
        CommonFunction.SetObjActive(mono.objLock, false);
        HeroInfo _heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_refIcon.heroId);
        // With no HeroInfo for the entry's heroId, the lock overlay is shown and the row is dimmed
        // to 0.4 opacity through its CanvasGroup, which must exist on the row object. An owned
        // hero restores full opacity.
        if(_heroInfo == null)
        {
            CommonFunction.SetObjActive(mono.objLock, true);
            mono.GetComponent<CanvasGroup>().alpha = 0.4f;
        }
        else
        {
            mono.GetComponent<CanvasGroup>().alpha = 1f;
        }
    }

    private void OnClick(GameObject obj)
    {
        HeroInfo _heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_curRef.heroId);
        // Only rows whose hero has a HeroInfo can become the selection.
        if(_heroInfo != null)
        {
            BaseWndSingleton<WndIcon, WndIconMono>.Instance.OnSetSelect(iconName);
        }
    }

    /// <summary>
    /// 点击头像被锁定按钮回调
    /// </summary>
    /// <param name="go"></param>
    private void OnClickLock(GameObject go)
    {
        // Passes the string key as given to the hint display; the selection is not changed.
        CommonFunction.ShowHint("ThisHeaderIconIsLock");
    }

    /// <summary>
    /// _IconName must not be null, since Equals is called on it. Each row shows its check mark only
    /// when its own iconName matches, so calling this on every row leaves the mark only on rows
    /// with that name.
    /// </summary>
    public void SetToggle(string _IconName)
    {
        CommonFunction.SetObjActive(
            mono.Obj_Toggle,
            _IconName.Equals(iconName)
            );
    }

    #endregion Init Method
}

public class WndIcon : BaseWndSingleton<WndIcon, WndIconMono>
{
    /// <summary>
    /// Pool of rows. It only grows, and rows past the current table size are hidden rather than
    /// destroyed.
    /// </summary>
    private List<SubWndIconItem> itemList;

    /// <summary>
    /// Currently selected icon name. It is set from RoleIcon on each open, changed by OnSetSelect
    /// and sent by OnConfirm, so confirming without a click resends the current icon.
    /// </summary>
    private string iconName;

    public WndIcon()
    {
    }

    #region Base Method

    /// <summary>
    /// 窗口初始化
    /// </summary>
    /// <param name="_wnd"></param>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        itemList = new List<SubWndIconItem>();

        CommonFunction.SetButtonClick(
            mono.Btn_Close,
            (GameObject obj) => { OnClose(); }
            );

        CommonFunction.SetButtonClick(
            mono.Btn_Confirm,
            OnConfirm
            );
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();

        SetIconList();
    }

    /// <summary>
    /// 窗口关闭执行方法
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion Base Method

    #region Init Method

    public void SetIconList()
    {
        iconName = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleIcon;

        // Pooling is by index. With 3 rows built and 5 table entries, rows 0–2 are refilled and
        // rows 3 and 4 are created under Grid_Parents from Obj_Item. With 5 rows and 3 entries,
        // the second loop hides rows 3 and 4.
        int count = BaseRefDataSingleton<RefHeadIconList>.Instance.refList.Count;
        int itemCount = itemList.Count;
        for (int i = 0; i < count; i++)
        {
            // This is the same as i >= itemCount, so with an empty pool (itemCount 0) every entry
            // builds a new row.
            if (i > itemCount - 1)
            {
                GameObject _go = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Obj_Item.gameObject);

                SubWndIconItem _item = new SubWndIconItem();
                _item.Init(_go);
                _item.SetData(BaseRefDataSingleton<RefHeadIconList>.Instance.refList[i]);
                _item.Show();

                itemList.Add(_item);
            }
            else
            {
                itemList[i].SetData(BaseRefDataSingleton<RefHeadIconList>.Instance.refList[i]);
                itemList[i].Show();
            }
        }
        for (int i = count; i < itemCount; i++)
        {
            itemList[i].Hide();
        }
    }

    #endregion Init Method

    #region Method

    public void OnSetSelect(string _iconName)
    {
        iconName = _iconName;
        // Every row is updated, hidden ones included. Hidden rows get fresh data from SetData on
        // the next open.
        for (int j = 0; j < itemList.Count; j++)
        {
            itemList[j].SetToggle(_iconName);
        }
    }

    private void OnConfirm(GameObject obj)
    {
        BaseMgrSingleton<MgrLogin>.Instance.UpdateHeadIcon(iconName);

        OnClose();
    }

    #endregion Method
}
