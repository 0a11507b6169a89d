/*
 * Updates normal trade data in MgrShop from responses. List and update replies go to
 * GetNormalTradeList, and a list reply also refreshes the shop sub-window when the shop is open.
 * Delete replies go to GetBuyNormalTrade. An update reply can carry ErroCode 1, which shows a
 * hint, and then runs MgrShop's NormalTradeRefreshCallBack if one is set.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveNormalTradeHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyNormalTrade; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse response)
    {
        base.ReceieveProtocol(response);

        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    {
                        BaseMgrSingleton<MgrShop>.Instance.GetNormalTradeList(jsonData);
                        // The list is stored either way; the sub-window refresh happens only while
                        // the shop window is open.
                        if (BaseWndSingleton<WndShop, WndShopMono>.Instance.isOpen)
                        {
                            BaseWndSingleton<WndShop, WndShopMono>.Instance.subWndNormalTrade.RefreshList();
                        }
                        break;
                    }
                case MySubOperationCode.AddItem:
                    {
                        break;
                    }
                case MySubOperationCode.DeleteItem:
                    {
                        BaseMgrSingleton<MgrShop>.Instance.GetBuyNormalTrade(jsonData);
                        break;
                    }
                case MySubOperationCode.UpdateItem:
                    {
                        // The list is taken in before the error check, so this step happens even
                        // when the hint below is shown.
                        BaseMgrSingleton<MgrShop>.Instance.GetNormalTradeList(jsonData);
                        JsonValue data = jsonData.Get(0);
                        // Reads the key ErroCode from the first entry. Example: ErroCode 1 shows
                        // the NotEnoughCrystalCurrency hint, while a missing key or any other
                        // number shows nothing.
                        if (data != null && !data.Get("ErroCode").IsNull() && data.Get("ErroCode").GetInt() == 1)
                        {
                            CommonFunction.ShowHint("NotEnoughCrystalCurrency");
                        }
                        // The callback is checked for null and runs whether or not the hint was
                        // shown.
                        if (BaseMgrSingleton<MgrShop>.Instance.NormalTradeRefreshCallBack != null)
                        {
                            BaseMgrSingleton<MgrShop>.Instance.NormalTradeRefreshCallBack();
                        }
                        break;
                    }
            }
        }
    }

    #endregion
}
