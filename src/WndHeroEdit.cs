/*
 * Hero-edit window with two tabs, a hero list and a skin list for the current combat hero. It also
 * shows that hero's model and skills and the three equipped skill slots. SetInfo reads the current
 * hero from MgrHeroCombatConfig and draws its details and model through SetCurHeroInfo. It then
 * fills the pooled hero list from what MgrRandomHeroAndSkill builds out of MgrHero's sorted list.
 * Finally SetHeroTogList marks the selected hero and fills the skin list for its base hero.
 * SubWndHeroEdit entries call SetInfo again when a clicked hero is unavailable. The window owns
 * the model object: it is replaced on each SetCurHeroInfo, destroyed on close, and hidden while
 * WndSkillList is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using IO.Operations;

public class WndHeroEdit : BaseWndSingleton<WndHeroEdit, WndHeroEditMono>
{
    /// <summary>
    /// Pooled entries for the hero tab, reused by index across SetInfo calls.
    /// </summary>
    List<SubWndHeroEdit> list;
    /// <summary>
    /// Pooled entries for the skin tab, refilled by SetHeroTogList.
    /// </summary>
    List<SubWndHeroEdit> skinList;

    /// <summary>
    /// Hero shown in the panel. SubWndHeroEdit.SetData compares against its heroId to mark the
    /// selected entry.
    /// </summary>
    public HeroInfo curHeroInfo;
    /// <summary>
    /// Model instance created in SetCurHeroInfo's callback. It is destroyed when replaced and when
    /// the window closes.
    /// </summary>
    GameObject model;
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
        CommonFunction.SetButtonClick(mono.Btn_Close, (obj) =>
        {
            OnClose();
        });
        foreach (var tog in mono.toggleList)
        {
            if (tog == null || tog.objToggle == null)
                continue;
            // The lambda captures the foreach variable. Since C# 5 each iteration gets its own
            // tog, so every toggle selects its own type.
            CommonFunction.SetButtonClick(tog.objToggle, (_go) =>
            {
                curHeroToggleType = tog.heroType;
                SetToggleList();
            });
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Opening always starts on the hero tab. OnOpen does not fill the lists; SetInfo does
        // that.
        curHeroToggleType = HeroToggleType.Hero;
        SetToggleList();
    }

    private void SetToggleList()
    {
        foreach (var toggleInfo in mono.toggleList)
        {
            if (toggleInfo == null || toggleInfo.objToggle == null)
                continue;
            if (toggleInfo.heroType == curHeroToggleType)
            {
                CommonFunction.SetObjActive(toggleInfo.objSelect, true);
                CommonFunction.SetObjActive(toggleInfo.objTxtWhite, true);
            }
            else
            {
                CommonFunction.SetObjActive(toggleInfo.objSelect, false);
                CommonFunction.SetObjActive(toggleInfo.objTxtWhite, false);
            }
        }
        // Any tab other than Hero shows the skin list together with the property panel.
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
    public override void OnClose()
    {
        base.OnClose();
        // On close the model is destroyed and the team window's model is shown again.
        GameObject.Destroy(model);
        WndTeam.Instance.ShowModel(true);
    }

    public void SetInfo()
    {
        List<HeroInfo> heroList = MgrRandomHeroAndSkill.Instance.GetHeroList(MgrHero.Instance.GetSortList());

        int newCount = heroList.Count;
        int oldCount = list.Count;
        // The panel follows the combat config rather than the clicked entry, so SetInfo also acts
        // as a reset after any change.
        curHeroInfo = MgrHeroCombatConfig.Instance.curHero;
        SetCurHeroInfo(curHeroInfo);

        for (int i = 0; i < newCount; ++i)
        {
            // Index i past the existing count creates a new entry; otherwise the existing entry is
            // redrawn. The loop below hides any leftovers.
            if (i > oldCount - 1)
            {
                GameObject obj = CommonFunction.GetItemWnd(mono.Grid_HeroList.gameObject, mono.Obj_HeroPrefabs.gameObject);
                SubWndHeroEdit item = new SubWndHeroEdit();
                item.Init(obj);
                item.SetData(heroList[i].refHero, HeroType.NORMAL);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].SetData(heroList[i].refHero, HeroType.NORMAL);
                list[i].Show();
            }
        }

        for (int i = newCount; i < oldCount; ++i)
        {
            list[i].Hide();
        }

        // Must run after the hero list is filled, because it reads each entry's curHeroInfo.
        SetHeroTogList(curHeroInfo);

        // Slot icons come from the three current skills in MgrHeroCombatConfig, not from the
        // displayed hero.
        CommonFunction.SetIcon(mono.Img_SkillIcon1, MgrHeroCombatConfig.Instance.curSkill1.refSkill.skillIcon);
        CommonFunction.SetIcon(mono.Img_SkillIcon2, MgrHeroCombatConfig.Instance.curSkill2.refSkill.skillIcon);
        CommonFunction.SetIcon(mono.Img_SkillIcon3, MgrHeroCombatConfig.Instance.curSkill3.refSkill.skillIcon);
    }
    
    public void SetCurHeroInfo(HeroInfo _heroInfo)
    {
        // heroSkinId selects the look. The model, skill and skin text come from that skin's
        // RefHero, while the name comes from its heroAppoint base hero.
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_heroInfo.heroSkinId);
        MgrModel.Instance.GetModelObj(refHero.heroModel, (item) =>
        {
            // The old model is destroyed inside the callback, just before the new one is created.
            // While the load is pending, the previous model stays visible.
            UnityEngine.Object.Destroy(model);
            //显示英雄
            model = GameObject.Instantiate(item.obj) as GameObject;
            ModelMono model_Mono = model.GetComponent<ModelMono>();
            model_Mono.enabled = true;
            // The Attack trigger plays each time a model is shown.
            model_Mono.playerAni.SetTrigger("Attack");
            model.transform.SetParent(this.mono.Obj_MoblePos.transform);
            Vector3 heroPos = model.transform.localPosition;
            heroPos.z = -999f;
            heroPos.x = 0;
            heroPos.y = 0;
            model.transform.localPosition = heroPos;
            Vector3 heroScale = model.transform.localScale;
            heroScale.x = mono.ModelScale;
            heroScale.y = mono.ModelScale;
            heroScale.z = mono.ModelScale;
            model.transform.localScale = heroScale;

            foreach (Transform t in model.GetComponentsInChildren<Transform>())
            {
                // Moves the whole hierarchy to layer 5, Unity's built-in UI layer, not only the
                // root.
                t.gameObject.layer = 5;
            }
        });

        RefHero originalRefHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(refHero.heroAppoint);
        CommonFunction.SetText(mono.Txt_Name, originalRefHero.heroName);
        // When the shown skin is the base hero itself, the fixed label appears under the name.
        // Otherwise the skin's own name appears there, with the base hero's name above it.
        if (originalRefHero.heroId == refHero.heroId)
        {
            CommonFunction.SetText(mono.Txt_Des, "经典");
        }
        else
        {
            CommonFunction.SetText(mono.Txt_Des, refHero.heroName);
        }

        CommonFunction.SetText(mono.txtHeroSkinDes, refHero.heroSkinDescribe);

        RefSkill skillSelf = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(refHero.heroSkillId);
        CommonFunction.SetText(mono.Txt_SkillSelfName, skillSelf.skillName);
        CommonFunction.SetText(mono.Txt_SkillSelfDes, skillSelf.skillDescribe);
        CommonFunction.SetIcon(mono.Img_SkillSelf, skillSelf.skillIcon);

        CommonFunction.SetIcon(mono.Img_SkillPASSIVE, refHero.HeroPassiveSkillIcon);
        CommonFunction.SetText(mono.txtSkillPassiveName, refHero.HeroPassiveSkillName);
        CommonFunction.SetText(mono.txtSkillPassiveDes, refHero.HeroPassiveSkillContent);
    }

    void OnClickShowPanelActive(GameObject go)
    {
        CommonFunction.SetObjActive(mono.objPanelActive, true);
    }

    void OnClickShowPanelPassive(GameObject go)
    {
        CommonFunction.SetObjActive(mono.objPanelPassive, true);
    }

    /// <summary>
    /// Hero-tab selection matches by base hero, so wearing any skin of a hero marks that hero's
    /// entry.
    /// </summary>
    public void SetHeroTogList(HeroInfo _heroInfo)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            HeroInfo tempHeroInfo = list[i].curHeroInfo;
            if (_heroInfo.refHero.heroAppoint == tempHeroInfo.heroId)
            {
                CommonFunction.SetObjActive(list[i].mono.Tog_Select, true);
            }
            else
            {
                CommonFunction.SetObjActive(list[i].mono.Tog_Select, false);
            }
        }

        // The skin list holds every RefHero row that shares the current hero's heroAppoint. The
        // base look is included too, because its heroAppoint equals its own heroId.
        List<RefHero> refSkinHeroList = BaseRefDataSingleton<RefHeroList>.Instance.GetRefListByHeroAppointId(_heroInfo.refHero.heroAppoint);
        int newSkinCount = refSkinHeroList.Count;
        int oldSkinCount = skinList.Count;

        for (int i = 0; i < newSkinCount; ++i)
        {
            if (i > oldSkinCount - 1)
            {
                GameObject obj = CommonFunction.GetItemWnd(mono.Grid_HeroSkinList.gameObject, mono.Obj_HeroSkinPrefabs.gameObject);
                SubWndHeroEdit item = new SubWndHeroEdit();
                item.Init(obj);
                item.SetData(refSkinHeroList[i], HeroType.SKIN);
                item.Show();
                skinList.Add(item);

                // Marks the skin currently worn. This overrides the mark that SetData set from
                // WndHeroEdit.curHeroInfo.heroId.
                if (_heroInfo.heroSkinId == item.curRefHero.heroId)
                {
                    CommonFunction.SetObjActive(item.mono.Tog_Select, true);
                }
                else
                {
                    CommonFunction.SetObjActive(item.mono.Tog_Select, false);
                }
            }
            else
            {
                skinList[i].SetData(refSkinHeroList[i], HeroType.SKIN);
                skinList[i].Show();

                if (_heroInfo.heroSkinId == skinList[i].curRefHero.heroId)
                {
                    CommonFunction.SetObjActive(skinList[i].mono.Tog_Select, true);
                }
                else
                {
                    CommonFunction.SetObjActive(skinList[i].mono.Tog_Select, false);
                }
            }
        }
        // Pooled skin entries beyond the new count are hidden, not destroyed.
        for (int i = newSkinCount; i < oldSkinCount; ++i)
        {
            skinList[i].Hide();
        }
    }

    /// <summary>
    /// Each slot button opens WndSkillList with that slot's current skill and its 1-based slot
    /// number, then hides the model.
    /// </summary>
    void OnClickSkill1Edit(GameObject obj)
    {
        WndSkillList.Instance.OnOpen();
        WndSkillList.Instance.SetInfo(MgrHeroCombatConfig.Instance.curSkill1, 1);
        ShowModel(false);
    }

    void OnClickSkill2Edit(GameObject obj)
    {
        WndSkillList.Instance.OnOpen();
        WndSkillList.Instance.SetInfo(MgrHeroCombatConfig.Instance.curSkill2, 2);
        ShowModel(false);
    }

    void OnClickSkill3Edit(GameObject obj)
    {
        WndSkillList.Instance.OnOpen();
        WndSkillList.Instance.SetInfo(MgrHeroCombatConfig.Instance.curSkill3, 3);
        ShowModel(false);
    }

    /// <summary>
    /// Toggles the model's anchor rather than the model, so the model instance survives while
    /// hidden.
    /// </summary>
    public void ShowModel(bool _isShow)
    {
        CommonFunction.SetObjActive(mono.Obj_MoblePos, _isShow);
    }
}
