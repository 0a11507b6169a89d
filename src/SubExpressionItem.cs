/*
 * Drives one cell of the expression list. SetData reads the expression's static record and the
 * player's state, then turns on at most one of four status markers: owned, free, short of
 * fragments, or can get. Init wires the cell's button so that a click plays a sound and opens the
 * detail window for whichever id SetData last stored. The owning list calls RefreshCountDown
 * repeatedly to keep the free-time text current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubExpressionItem : BaseSubWndItem<WndExpressionItemMono> {
    //当前表情Id
    private int _currentExpressionId = 0;

    public int GetCurrentExpressionId {
        get {
            return _currentExpressionId;
        }
    }

    public override void Init(GameObject _baseWnd) {
        base.Init(_baseWnd);

        // Listeners are cleared first so that calling Init again on the same object does not stack
        // handlers, which would play the sound and open the detail window more than once per
        // click.
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() => {
            MgrMusic.Instance.SoundPlayShot(3L, 1f);
            _onClickExchange(_baseWnd);
        });
    }

    public override void Show() {
        base.Show();
    }

    public override void Hide() {
        base.Hide();
    }

    public override void Discard() {
        base.Discard();
    }

    private void _onClickExchange(GameObject go) {
        // The id is read when the click happens, not when Init runs, so a reused cell opens
        // whatever expression it was last given.
        WndExpressionDetail.Instance.OnOpen();
        WndExpressionDetail.Instance.SetData(_currentExpressionId);
    }

    public void SetData(int _expressionId,int _index) {
        _currentExpressionId = _expressionId;
        RefExpression resdata = RefExpressionList.Instance.GetExpressionByExpressionId(_currentExpressionId);
        CommonFunction.SetText(mono.txtExpressionName, resdata.expressionName);
        CommonFunction.SetIcon(mono.imageExpressionIcon, resdata.expressionIcon);
        // All four markers are cleared because cells are reused for different expressions, and
        // each branch below only switches one on.
        CommonFunction.SetObjActive(mono.objFree,false);
        CommonFunction.SetObjActive(mono.objNotFree,false);
        CommonFunction.SetObjActive(mono.objCanGet,false);
        CommonFunction.SetObjActive(mono.objHaveGet,false);

        // The checks run in a fixed order: owned first, then the free entry, then the cost-based
        // states.
        ExpressionInfo info = MgrExpression.Instance.GetExpressionInfoByExpressionId(_currentExpressionId);
        if(info!=null) {
            CommonFunction.SetObjActive(mono.objHaveGet,true);
        }    
        else {
            info = MgrExpression.Instance.GetRandomExpressionInfoByExpressionId(_currentExpressionId);
            if (info != null) {
                CommonFunction.SetObjActive(mono.objFree,true);
                CommonFunction.SetText(mono.txtFreeTime,CommonFunction.GetNextDayCountTime(1));
            }
            else {
                if (resdata.expressionIsSynthesis) {
                    // Fragments are looked up as the item named by expressionCostItemId.
                    ItemInfo iteminfo = MgrItem.Instance.GetItemInfo(resdata.expressionCostItemId);
                    bool _isNotFree = false;
                    int _currentFragCount = 0;
                    if (iteminfo != null) {
                        // Example: with cost 10 and 12 held, 500 gold against a spend of 300 gives
                        // the can-get state; 200 gold instead gives the not-free state with the
                        // bar at 12 of 10.
                        if (iteminfo.count >= resdata.expressionCostCount) {
                            if (MgrLogin.Instance.UserInfo.GoldCoin >= resdata.expressionSpendValue) {
                                CommonFunction.SetObjActive(mono.objCanGet, true);
                            }
                            else {
                                _isNotFree = true;
                                _currentFragCount = iteminfo.count;
                            }
                        }           
                        else {
                            _isNotFree = true;
                            // The count is recorded whenever the item exists; with no item the
                            // bar shows 0.
                            _currentFragCount = iteminfo.count;
                        }
                    }
                    else {
                         // With no fragment item the count stays 0, so the bar shows 0 of the
                         // cost.
                         _isNotFree = true;
                    }
                    if (_isNotFree) {
                        CommonFunction.SetObjActive(mono.objNotFree, true);
                        CommonFunction.SetText(mono.txtMaxFrag, resdata.expressionCostCount.ToString());                    
                        CommonFunction.SetText(mono.txtCurrentFrag,_currentFragCount.ToString());
                        // The float casts keep the fraction, so 3 of 10 gives 0.3 rather than
                        // integer 0.
                        mono.objSlider.value = (float)_currentFragCount/(float)resdata.expressionCostCount;    
                    }
                }
                else {
                        // Only gold coins are compared here; if the player has too little, every
                        // marker stays off.
                        if (MgrLogin.Instance.UserInfo.GoldCoin >= resdata.expressionSpendValue) {
                            CommonFunction.SetObjActive(mono.objCanGet, true);
                        }
                }
            }
        }     
    }


    public void RefreshCountDown() {
        // The text is updated only on cells whose free marker is showing.
        if (mono.objFree.activeSelf) {
            CommonFunction.SetText(mono.txtFreeTime, CommonFunction.GetNextDayCountTime(1));
        }
    }

}
