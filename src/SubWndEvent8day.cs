/*
 * Drives the eight-day sign-in page. Show reads the user's sign count, and RefreshData builds or
 * reuses one SubWndEvent8DayItem per config record, places a highlight on the current day and
 * switches between the claim and disabled buttons. Pressing a cell opens a shared tip that copies
 * that cell's labels, sprites and active states, and releasing it closes the tip. The claim button
 * sends the stored day index to MgrEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubWndEvent8day : BaseSubWndItem<WndEvent8dayMono>
{
    /// <summary>
    /// Pool of day cells kept across Show calls. Cells are created once and reused afterwards.
    /// </summary>
    List<SubWndEvent8DayItem> itemList;
    /// <summary>
    /// Zero-based current day, set from EventEightDaySign when Show last ran. It is used both for
    /// the highlight and for the claim request.
    /// </summary>
    int _index;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);

        itemList = new List<SubWndEvent8DayItem>();
        CommonFunction.SetButtonClick(mono.btnGet, BtnGetClick);

    }

    public override void Show()
    {
        base.Show();

        _index = MgrLogin.Instance.UserInfo.EventEightDaySign;
        RefreshData();
    }

    private void RefreshData()
    {
        List<RefEventEightDay> records = BaseRefDataSingleton<RefEventEightDayList>.Instance.GetDataList();

        int count = records.Count;
        int curCount = itemList.Count;
        // The highlight is hidden at the start of every refresh. It is turned on again, after a
        // delay, only when the current day qualifies below.
        CommonFunction.SetObjActive(mono.HighLightSprite.gameObject, false);
        for (int i = 0; i < count; i++)
        {
            // Pooling example: with 3 cells built and 8 records, indices 0–2 are reused and 3–7
            // are created. With 10 cells built and 8 records, the tail loop hides cells 8 and 9.
            if (i > curCount - 1)
            {
                GameObject go = CommonFunction.GetItemWnd(mono.Grid.gameObject, mono.prefab.gameObject);
                SubWndEvent8DayItem item = new SubWndEvent8DayItem();
                item.Init(go, DownClick, UpClick);
                item.SetData(records[i], i);
                item.Show();
                itemList.Add(item);
            }
            else
            {
                itemList[i].Show();
                itemList[i].SetData(records[i], i);
            }

            // When IsHadSign() is true, the highlight is reparented into the current cell's
            // ToggleRoot and centred there.
            if (_index == i && MgrEvent.Instance.IsHadSign())
            {
                mono.HighLightSprite.transform.parent = itemList[i].mono.ToggleRoot.transform;

                // Activation waits 0.5 through the UISetAnim time delegate, while the position is
                // set immediately below.
                MgrTimeDelegate.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
                {
                    CommonFunction.SetObjActive(mono.HighLightSprite.gameObject, true);
                }, 0.5f, false);

                mono.HighLightSprite.transform.localPosition = Vector3.zero;

                // The toggle label copies the current cell's day text, which SetData set just
                // above.
                CommonFunction.SetText(mono.ToggleText, itemList[i].mono.Txt_Title.text);
            }
        }

        // 隐藏多余的项
        for (int i = count; i < curCount; i++)
        {
            itemList[i].Hide();
        }

        // Exactly one of the two buttons ends up visible: the disabled button when IsHadSign() is
        // false, the claim button when it is true.
        CommonFunction.SetObjActive(mono.btnGet, false);
        CommonFunction.SetObjActive(mono.btnDisable, false);
        if (!MgrEvent.Instance.IsHadSign()) //判断是否今天已签
        {
            CommonFunction.SetObjActive(mono.btnDisable, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnGet, true);
        }
    }

    void UpClick(GameObject go)
    {
        CommonFunction.SetObjActive(mono.Tips.gameObject, false);
    }

    /// <summary>
    /// Runs on press of a cell. go is the cell root, which carries WndEvent8dayItemMono.
    /// </summary>
    void DownClick(GameObject go)
    {
        MgrMusic.Instance.SoundPlayShot(3L, 1f);
        CommonFunction.SetObjActive(mono.Tips.gameObject, true);
        // The tip is moved to the cell's world position, then raised 60 units in local space so it
        // sits above the cell.
        mono.Tips.transform.position = go.transform.position;
        Vector3 pos = mono.Tips.transform.localPosition;
        mono.Tips.transform.localPosition = pos + Vector3.up * 60;

        WndEvent8dayItemMono itemMono = go.GetComponent<WndEvent8dayItemMono>();

        // 设置内容
        mono.Tips.txtItemName.text = itemMono.Txt_Discription.text;
        mono.Tips.txtHeroName.text = itemMono.txtHeroName.text;
        mono.Tips.txtSkillName.text = itemMono.txtSkillName.text;
        mono.Tips.txtSkinName.text = itemMono.txtSkinName.text;

        mono.Tips.txtItemDes.text = itemMono.Desc;

        // 激活隐藏
        CommonFunction.SetObjActive(mono.Tips.txtItemName.gameObject, itemMono.Txt_Discription.gameObject.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.txtHeroName.gameObject, itemMono.txtHeroName.gameObject.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.txtSkillName.gameObject, itemMono.txtSkillName.gameObject.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.txtSkinName.gameObject, itemMono.txtSkinName.gameObject.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.objPanelCurrency, itemMono.objPanelCurrency.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.objPanelHero, itemMono.ObjPanelHero.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.objPanelSkill, itemMono.ObjPanelSkill.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.objPanelPieceHero, itemMono.ObjPanelPieceHero.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.objPanelPieceSkill, itemMono.ObjPanelPieceSkill.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.Obj_AllPanel, itemMono.Obj_AllPanel.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.imgSkinIcon.gameObject, itemMono.imgSkin.gameObject.activeSelf);
        CommonFunction.SetObjActive(mono.Tips.imgFaceIcon.gameObject, itemMono.imgFace.gameObject.activeSelf);

        // 设置图片
        mono.Tips.imgCurrency.sprite = itemMono.imgCurrencyType.sprite;
        mono.Tips.imgHeroIcon.sprite = itemMono.imgHeroIcon.sprite;
        mono.Tips.imgSkillIcon.sprite = itemMono.imgSkillIcon.sprite;
        mono.Tips.imgFaceIcon.sprite = itemMono.imgFace.sprite;
        mono.Tips.imgPieceHeroIcon.sprite = itemMono.imgPieceHeroIcon.sprite;
        mono.Tips.imgPieceSkillIcon.sprite = itemMono.imgPieceSkillIcon.sprite;
        mono.Tips.imgSkinIcon.sprite = itemMono.imgSkin.sprite;
        mono.Tips.Img_Icon.sprite = itemMono.Img_Icon.sprite;

    }

    void BtnGetClick(GameObject go)
    {
        // Uses the same IsHadSign() test as the button switch in RefreshData. When it is false the
        // todayHadSign hint is shown; when true the reward for _index is requested.
        if (!MgrEvent.Instance.IsHadSign()) //今天已签到
        {
            CommonFunction.ShowHint("todayHadSign");
        }
        else
        {
            MgrEvent.Instance.RequestEightDaySignReward(_index);
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
