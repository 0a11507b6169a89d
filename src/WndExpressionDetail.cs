/*
 * Popup for one expression that shows its name, icon, description and how to obtain it. SetData
 * stores the id and resets every state widget. It then shows either the owned marker, or the spend
 * icon and cost plus a fragment bar for synthesised expressions. Finally it enables the get button
 * or the disabled marker, based on fragments and the player's gold coins (spend type 1) or
 * crystals (spend type 2). The get button sends a request for the stored id, and the close button
 * and background both close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

public class WndExpressionDetail : BaseWndSingleton<WndExpressionDetail,WndExpressionDetailMono> {
    /// <summary>
    /// OnGetClick requests whichever id was passed to the last SetData.
    /// </summary>
    private int _curExpressionId = 0;

    public override void OnInit(GameObject _wnd) {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.objClose, OnCloseClick);
        CommonFunction.SetButtonClick(mono.objBg, OnCloseClick);
        CommonFunction.SetButtonClick(mono.objGet, OnGetClick);
    }

    public override void OnOpen() {
        base.OnOpen();
    }

    public override void OnClose() {
        base.OnClose();
    }

    public void SetData(int _expressionId) {
        _curExpressionId = _expressionId;
        RefExpression resdata = RefExpressionList.Instance.GetExpressionByExpressionId(_curExpressionId);
        // The id is already stored when an unknown id returns here, but no widget has been reset,
        // so the popup keeps the previous expression's content.
        if(resdata == null) {
            return;
        }
 
        CommonFunction.SetText(mono.txtExpressionName, resdata.expressionName);
        CommonFunction.SetIcon(mono.imgExpressionIcon, resdata.expressionIcon);
        CommonFunction.SetText(mono.txtExpressionDes, resdata.expressionDescribe);
        CommonFunction.SetObjActive(mono.objGet, false);
        CommonFunction.SetObjActive(mono.objDisable, false);
        CommonFunction.SetObjActive(mono.objSpendType,false);
        CommonFunction.SetObjActive(mono.sliderExpression.gameObject,false);
        CommonFunction.SetObjActive(mono.objHaveGet,false);
        
        ExpressionInfo info = MgrExpression.Instance.GetExpressionInfoByExpressionId(_curExpressionId);
        //拥有直接激活已获得
        if(info!=null) {
            CommonFunction.SetObjActive(mono.objHaveGet,true);
        }
        else {
            CommonFunction.SetObjActive(mono.objSpendType, true);
            // The spend type itself is used as the item id for looking up the currency icon. Only
            // types 1 and 2 set the icon; any other type leaves the image as it was.
            RefItem refitemdata = RefItemList.Instance.GetRefItemByID(resdata.expressionSpendType);
            if(resdata.expressionSpendType == 1) {
                CommonFunction.SetIcon(mono.objSpendType.GetComponent<Image>(), refitemdata.itemIcon);
            }else if(resdata.expressionSpendType == 2) {
                CommonFunction.SetIcon(mono.objSpendType.GetComponent<Image>(), refitemdata.itemIcon);
            }


            //通过物品区分的，可以用道具合成的本地判断
            CommonFunction.SetText(mono.txtExpressionSpendValue, resdata.expressionSpendValue.ToString());
            if (resdata.expressionIsSynthesis) {
                CommonFunction.SetObjActive(mono.sliderExpression.gameObject,true);
                CommonFunction.SetText(mono.txtMaxFrag, resdata.expressionCostCount.ToString());
                // Fragments are held as the item named by expressionCostItemId; no item counts as 0.
                ItemInfo iteminfo = MgrItem.Instance.GetItemInfo(resdata.expressionCostItemId);
                //拥有碎片数量
                int _curCount = 0;
                if (iteminfo != null) {
                    _curCount = iteminfo.count;
                }
                CommonFunction.SetText(mono.txtCurrentFrag,_curCount.ToString());
                // The float division keeps the fraction, so 4 fragments of 10 gives 0.4.
                mono.sliderExpression.value = (float)_curCount/(float)resdata.expressionCostCount;
                CommonFunction.SetText(mono.txtExpressionSpendValue,resdata.expressionSpendValue.ToString());
                // Example: holding 10 of 10 fragments with spend type 2, a spend of 80 and 50
                // crystals gives the disabled marker; with 100 crystals it gives the get button.
                if (_curCount >= resdata.expressionCostCount) {
                    //根据消耗类型判断消耗数量是否足够
                    if(resdata.expressionSpendType == 1) {
                        if(MgrLogin.Instance.UserInfo.GoldCoin >=  resdata.expressionSpendValue) {
                            CommonFunction.SetObjActive(mono.objGet, true);
                        }
                        else {
                            CommonFunction.SetObjActive(mono.objDisable, true);
                        }
                    }
                    else if(resdata.expressionSpendType == 2) {
                        if(MgrLogin.Instance.UserInfo.Crystals >= resdata.expressionSpendValue) {
                            CommonFunction.SetObjActive(mono.objGet, true);
                        }
                        else {
                            CommonFunction.SetObjActive(mono.objDisable, true);
                        }
                    }
                    else {
                        // An unrecognised spend type always shows the disabled marker, even when
                        // enough fragments are held.
                        CommonFunction.SetObjActive(mono.objDisable, true);
                    }
                }
                else {
                    // Too few fragments disables getting, whatever currency the player holds.
                    CommonFunction.SetObjActive(mono.objDisable, true);
                }
            }
            else {
                //根据消耗类型判断消耗数量是否足够
                if(resdata.expressionSpendType == 1) {
                    // The same currency test as in the fragment branch, but here it alone decides
                    // between the get button and the disabled marker.
                    if(MgrLogin.Instance.UserInfo.GoldCoin >= resdata.expressionSpendValue) {
                        CommonFunction.SetObjActive(mono.objGet, true);
                    }
                    else {
                        CommonFunction.SetObjActive(mono.objDisable, true);
                    }
                }
                else if(resdata.expressionSpendType == 2) {
                    if(MgrLogin.Instance.UserInfo.Crystals >= resdata.expressionSpendValue) {
                        CommonFunction.SetObjActive(mono.objGet, true);
                    }
                    else {
                        CommonFunction.SetObjActive(mono.objDisable, true);
                    }
                }
                else {
                    CommonFunction.SetObjActive(mono.objDisable, true);
                }
            }
        }
    }

    /// <summary>
    /// Both the close button and the background are wired to this handler in OnInit.
    /// </summary>
    private void OnCloseClick(GameObject go) {
        OnClose();
    }

    private void OnGetClick(GameObject go) {
        // Only sends the request; nothing in this window is updated here.
        MgrExpression.Instance.ReqMyCostExpressionByExpressionId(_curExpressionId);   
    }
}
