using UnityEngine.UI;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 普通商品界面.
/// </summary>
public class WndShopItemNormalTradeMono : BaseMono
{
    public GridLayoutGroup Obj_Grid;
    public WndShopItemSubNormalTradeMono itemMono;
    public GameObject Btn_Refresh;
    public Text Txt_Time;
    public Text Txt_RefreshCost;
    public GameObject Obj_RefreshDisable;
    public GameObject Obj_Free;
    public Text Txt_CurRefrshCount;
    public Text Txt_MaxRefreshCount;

    void OnDisable()
    {
        // Unregisters the normal-trade refresh timer (SubWndShopNormalTrade.Show) when the panel is
        // hidden, so the countdown stops updating while it is not shown.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.UINormalTradeTime);
    }
}
