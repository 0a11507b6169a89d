/*
 * Runs the screen for setting up a match against bots. It shows a hero list, a skin list for the
 * chosen hero, that hero's model, its active and passive skill texts, and the three equipped skill
 * icons, reading the current choices from MgrHeroCombatConfig. Opening closes an open invite
 * window, calls SetIsCanConnect(false) on MgrTeam, selects the Hero tab and fills everything
 * through SetInfo. Closing asks MgrTeam to leave the room and destroys the model. Hero and skin
 * rows are pooled SubWndHeroEdit items: reused by index, created when the data grows and hidden
 * when it shrinks.
 */
using UnityEngine;
using System.Collections.Generic;
using IO.Operations;

public class WndRobotMatch : BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>
{
    /// <summary>
    /// Pooled hero rows; an item keeps its index across refreshes and is hidden, never removed,
    /// when fewer heroes are shown.
    /// </summary>
    List<SubWndHeroEdit> list;
    List<SubWndHeroEdit> skinList;
    /// <summary>
    /// Copied from MgrHeroCombatConfig on each SetInfo; SetInfo stops early when it is null.
    /// </summary>
    public HeroInfo curHeroInfo;
    GameObject model;


    /// <summary>
    /// Selected tab; Hero shows the hero list, and any other value shows the property panel and the
    /// skin list.
    /// </summary>
    public HeroToggleType curHeroToggleType;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        list = new List<SubWndHeroEdit>();
        skinList = new List<SubWndHeroEdit>();

        CommonFunction.SetButtonClick(mono.Btn_Skill1, OnClickSkill1Edit);
        CommonFunction.SetButtonClick(mono.Btn_Skill2, OnClickSkill2Edit);
        CommonFunction.SetButtonClick(mono.Btn_Skill3, OnClickSkill3Edit);

        CommonFunction.SetButtonClick(mono.Img_SkillSelf.gameObject, OnClickShowPanelActive);
        CommonFunction.SetButtonClick(mono.Img_SkillPASSIVE.gameObject, OnClickShowPanelPassive);
        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) => { OnClose(); });
        CommonFunction.SetButtonClick(mono.btnFight, OnClickFight);

        foreach (WndHeroEditToggleInfo tog in mono.toggleList)
        {
            if (tog == null || tog.objToggle == null)
            {
                continue;
            }
            // Each toggle makes its own hero type current and redraws the tab highlights and
            // panels.
            CommonFunction.SetButtonClick(tog.objToggle, (GameObject _go) =>
            {
                curHeroToggleType = tog.heroType;
                SetToggleList();
            });
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();

        if (BaseWndSingleton<WndInvite, WndInviteMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndInvite, WndInviteMono>.Instance.OnClose();
        }
        BaseMgrSingleton<MgrTeam>.Instance.SetIsCanConnect(false);

        curHeroToggleType = HeroToggleType.Hero;
        // The tab is reset to Hero on every open, so an earlier tab choice is not carried over.
        SetToggleList();

        SetInfo();
    }

    void SetToggleList()
    {

        foreach (WndHeroEditToggleInfo item in mono.toggleList)
        {
            if (item == null || item.objToggle == null)
            {
                continue;
            }

            if (item.heroType == curHeroToggleType)
            {
                CommonFunction.SetObjActive(item.objSelect, true);
                CommonFunction.SetObjActive(item.objTxtWhite, true);
            }
            else
            {
                CommonFunction.SetObjActive(item.objSelect, false);
                CommonFunction.SetObjActive(item.objTxtWhite, false);
            }
        }

        if (curHeroToggleType == HeroToggleType.Hero)
        {
            CommonFunction.SetObjActive(mono.objPanelProperty, false);
            CommonFunction.SetObjActive(mono.objHeroList, true);
            CommonFunction.SetObjActive(mono.objHeroSkinList, false);
        }
        else
        {
            CommonFunction.SetObjActive(mono.objPanelProperty, true);
            CommonFunction.SetObjActive(mono.objHeroList, false);
            CommonFunction.SetObjActive(mono.objHeroSkinList, true);
        }
    }

    /// <summary>
    /// The battle type (the robot match is the lava mode, 9) is set before the room request so the
    /// team manager uses it when the room comes back.
    /// </summary>
    private void OnClickFight(GameObject obj)
    {
        BaseMgrSingleton<MgrTeam>.Instance.SetCurrBattleType((int)BattleType.Warlock);
        BaseMgrSingleton<MgrGameRoom>.Instance.ReqTeamAddToRoom((int)BattleType.Warlock);
    }

    public override void OnClose()
    {
        // The leave-room request is sent before the base close. The model is destroyed afterwards,
        // and a later open loads it again through SetCurHeroInfo.
        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamRemoveRoom();
        base.OnClose();
        GameObject.Destroy(model);
    }

    public void SetInfo()
    {
        List<HeroInfo> infoList = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetHeroList(BaseMgrSingleton<MgrHero>.Instance.GetSortList());
        int count = infoList.Count;
        int listCount = list.Count;

        curHeroInfo = BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curHero;

        // With no current hero nothing is refreshed: not the model, the lists or the skill icons,
        // even though the hero list was already fetched.
        if (curHeroInfo == null)
        {
            return;
        }

        //设置选择界面图片
        SetCurHeroInfo(curHeroInfo);

        // Rows are reused by index. With 3 pooled rows and 5 heroes, rows 0 to 2 get new data and
        // rows 3 and 4 are created. With 5 rows and 3 heroes, the loop below hides rows 3 and 4.
        for (int i = 0; i < count; i++)
        {

            if (i > listCount - 1)
            {
                GameObject newObject = CommonFunction.GetItemWnd(mono.Grid_HeroList.gameObject, mono.Obj_HeroPrefabs.gameObject);
                SubWndHeroEdit subWnd = new SubWndHeroEdit();
                subWnd.Init(newObject);
                subWnd.SetData(infoList[i].refHero, HeroType.NORMAL);
                subWnd.Show();

                list.Add(subWnd);

            }
            else
            {
                list[i].SetData(infoList[i].refHero, HeroType.NORMAL);
                list[i].Show();
            }
        }

        for (int j = count; j < listCount; j++)
        {
            list[j].Hide();
        }


        // Runs after the pool is filled, so the selection mark is set on every pooled row, hidden
        // ones included.
        SetHeroTogList(curHeroInfo);

        //设置技能图以上的
        CommonFunction.SetIcon(mono.Img_SkillIcon1, BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill1.refSkill.skillIcon);
        // Like slot one above, slots two and three take skillIcon from the refSkill of the
        // equipped skills in MgrHeroCombatConfig. These must be set whenever a current hero
        // exists.
        CommonFunction.SetIcon(mono.Img_SkillIcon2, BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill2.refSkill.skillIcon);
        CommonFunction.SetIcon(mono.Img_SkillIcon3, BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill3.refSkill.skillIcon);
    }

    public void SetCurHeroInfo(HeroInfo _heroInfo)
    {
        // The hero's skin id selects the RefHero row that supplies the model, title, skin text and
        // skills. Its heroAppoint points at the base hero whose name is shown.
        RefHero curRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_heroInfo.heroSkinId);
        // Unlike the team slot, the ModelMono stays enabled here. The model is centred on
        // Obj_MoblePos at z -999, scaled by this window's ModelScale, and moved with all its
        // children to layer 5.
        BaseMgrSingleton<MgrModel>.Instance.GetModelObj(curRef.heroModel, (UiModelItem item) =>
        {
            GameObject.Destroy(model);
            model = GameObject.Instantiate(item.obj) as GameObject;
            ModelMono modelScript = model.GetComponent<ModelMono>();
            modelScript.enabled = true;

            //播放动画
            modelScript.playerAni.SetTrigger("Attack");

            //改变父物体
            model.transform.SetParent(mono.Obj_MoblePos.transform);

            //改变位置与大小
            Vector3 v = model.transform.localPosition;
            v.z = -999;
            v.x = 0;
            v.y = 0;
            model.transform.localPosition = v;
            Vector3 tpV = model.transform.localScale;
            tpV.x = mono.ModelScale;
            tpV.y = mono.ModelScale;
            tpV.z = mono.ModelScale;
            model.transform.localScale = tpV;

            //处理层级
            Transform[] tempTransform = model.GetComponentsInChildren<Transform>();
            foreach (Transform item_ in tempTransform)
            {
                item_.gameObject.layer = 5;
            }
        });

        //设置显示的名称
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(curRef.heroAppoint);
        CommonFunction.SetText(mono.Txt_Name, refHero.heroName);

        //设置英雄的称号
        if (refHero.heroId == curRef.heroId)
        {
            // A skin that is its own base hero gets the fixed classic title; any other skin shows
            // its own name.
            CommonFunction.SetText(mono.Txt_Des, "经典");
        }
        else
        {
            CommonFunction.SetText(mono.Txt_Des, curRef.heroName);
        }
        CommonFunction.SetText(mono.txtHeroSkinDes, curRef.heroSkinDescribe);

        // The active skill shown is the skin's heroSkillId, separate from the three equipped
        // slots.
        RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(curRef.heroSkillId);

        //设置英雄主动技能文字
        CommonFunction.SetText(mono.Txt_SkillSelfName, refSkill.skillName);
        CommonFunction.SetText(mono.Txt_SkillSelfDes, refSkill.skillDescribe);
        CommonFunction.SetIcon(mono.Img_SkillSelf, refSkill.skillIcon);
        //设置英雄被动技能文字
        CommonFunction.SetIcon(mono.Img_SkillPASSIVE, curRef.HeroPassiveSkillIcon);
        CommonFunction.SetText(mono.txtSkillPassiveName, curRef.HeroPassiveSkillName);
        CommonFunction.SetText(mono.txtSkillPassiveDes, curRef.HeroPassiveSkillContent);
    }

    /// <summary>
    /// 设置主动技能显示
    /// </summary>
    /// <param name="go"></param>
    void OnClickShowPanelActive(GameObject go)
    {
        CommonFunction.SetObjActive(mono.objPanelActive, true);
    }

    /// <summary>
    /// 设置被动技能显示
    /// </summary>
    /// <param name="go"></param>
    void OnClickShowPanelPassive(GameObject go)
    {
        CommonFunction.SetObjActive(mono.objPanelPassive, true);
    }

    /// <summary>
    /// 设置英雄列表Toggle显示
    /// </summary>
    /// <param name="_heroInfo"></param>
    public void SetHeroTogList(HeroInfo _heroInfo)
    {

        //英雄列表
        for (int i = 0; i < list.Count; i++)
        {
            //显示为被选中的那个
            HeroInfo heroInfo = list[i].curHeroInfo;
            // A hero row is marked when its hero id equals the base hero of the current skin, so
            // selecting any skin marks that hero's row.
            if (_heroInfo.refHero.heroAppoint == heroInfo.heroId)
            {
                CommonFunction.SetObjActive(list[i].mono.Tog_Select, true);
            }
            else
            {
                CommonFunction.SetObjActive(list[i].mono.Tog_Select, false);
            }
        }

        //皮肤列表
        List<RefHero> skinInfoList = BaseRefDataSingleton<RefHeroList>.Instance.GetRefListByHeroAppointId(_heroInfo.refHero.heroAppoint);
        int skinCount = skinInfoList.Count;
        int skinListCount = skinList.Count;

        for (int j = 0; j < skinCount; j++)
        {
            if (j > skinListCount - 1)
            {
                GameObject newObject = CommonFunction.GetItemWnd(mono.Grid_HeroSkinList.gameObject, mono.Obj_HeroSkinPrefabs.gameObject);
                SubWndHeroEdit subWndSkin = new SubWndHeroEdit();
                subWndSkin.Init(newObject);
                subWndSkin.SetData(skinInfoList[j], HeroType.SKIN);
                subWndSkin.Show();

                skinList.Add(subWndSkin);

                if (_heroInfo.heroSkinId == subWndSkin.curRefHero.heroId)
                {
                    CommonFunction.SetObjActive(subWndSkin.mono.Tog_Select, true);
                }
                else
                {
                    CommonFunction.SetObjActive(subWndSkin.mono.Tog_Select, false);
                }
            }
            else
            {
                skinList[j].SetData(skinInfoList[j], HeroType.SKIN);
                skinList[j].Show();

                if (_heroInfo.heroSkinId == skinList[j].curRefHero.heroId)
                {
                    CommonFunction.SetObjActive(skinList[j].mono.Tog_Select, true);
                }
                else
                {
                    CommonFunction.SetObjActive(skinList[j].mono.Tog_Select, false);
                }
            }


        }

        for (int k = skinCount; k < skinListCount; k++)
        {
            skinList[k].Hide();
        }
    }

    void OnClickSkill1Edit(GameObject obj)
    {
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.OnOpen();

        // The slot number, 1 to 3, tells WndSkillList which equipped skill it edits. The model is
        // hidden while that list is open.
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetInfo(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill1, 1);

        ShowModel(false);
    }

    void OnClickSkill2Edit(GameObject obj)
    {
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.OnOpen();
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetInfo(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill2, 2);

        ShowModel(false);
    }

    void OnClickSkill3Edit(GameObject obj)
    {
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.OnOpen();
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetInfo(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill3, 3);

        ShowModel(false);
    }

    public void ShowModel(bool _isShow)
    {
        CommonFunction.SetObjActive(mono.Obj_MoblePos, _isShow);
    }
}
