/*
 * Shows one summon book chest entry: its icon, plus the owned count taken from the item manager.
 * Either the count object or the "none" object is visible.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ItemChestMono : MonoBehaviour {

    /// <summary>
    /// 是否当前选择了的
    /// </summary>
    public GameObject isChosenObj;
    public Text countText;
    public Image chestImage;                // chest
    public GameObject objCount;
    public GameObject objNone;
    /// <summary>
    /// Holds the data from the last SetData call; GetCurInfo returns null until SetData has been
    /// called.
    /// </summary>
    RefSummonBook _curInfo;

    /// <summary>
    /// 获取当前属性的info
    /// </summary>
    public RefSummonBook GetCurInfo() {
        return _curInfo;
    }

    public void SetData(RefSummonBook _info) {
        _curInfo = _info;
        CommonFunction.SetIcon(chestImage, _info.bookIcon);
        ItemInfo itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_info.bookId);
        if (itemInfo != null) {
            CommonFunction.SetObjActive(objCount, true);
            CommonFunction.SetObjActive(objNone, false);
            CommonFunction.SetText(countText, itemInfo.count.ToString());
            // A record with zero count is treated the same as having no record, so the "none"
            // object is shown instead.
            if (itemInfo.count == 0) {
                CommonFunction.SetObjActive(objCount, false);
                CommonFunction.SetObjActive(objNone, true);
            }
        }
        else {
            CommonFunction.SetObjActive(objCount, false);
            CommonFunction.SetObjActive(objNone, true);
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide() {
        CommonFunction.SetObjActive(this.gameObject, false);
    }
}
