/*
 * Shows one hero and its skins as a ring of 3D models, fills the selected entry's skills, stat
 * pips, fragment progress and buy or use state, and sends get, equip and buy requests. OnOpen
 * resets the cached models and subscribes RefreshInfo. SetData picks the equipped skin of the base
 * hero and calls SetHeroInfo, which refreshes the panels through SetHeroBaseInfo and then calls
 * ShowModel. ShowData builds the ring list once per open, padding it to three entries with
 * placeholder ids, rotates it so the current id comes first, and lays the entries out on a circle.
 * ShowModel spawns the models on its first call and afterwards only restyles and tweens the cached
 * ones. _curHeroId, _modelList, _heroModelNewDataList and _isLoadAllModel are shared by all of
 * these, and the arrow buttons step through _heroModelNewDataList.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG;
using System;

public class SubWndHeroDetail : BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>
{
    /// <summary>
    /// Id of the centred entry: a skin id, the hero's own id, or one of the zero-or-negative
    /// placeholder ids built in ShowData.
    /// </summary>
    private int _curHeroId = 0;
    /// <summary>
    /// Switches ShowData and ShowModel from build-and-spawn mode to reuse mode; OnOpen and OnClose
    /// reset it.
    /// </summary>
    private bool _isLoadAllModel = false;//是否已经加载了模型
    /// <summary>
    /// Spawned model per entry id, filled in the GetModelObj callbacks and read when tweening or
    /// toggling the centred model.
    /// </summary>
    private Dictionary<int, GameObject> _modelList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Ring order from the last ShowData call with the current entry first; the next ShowData call
    /// copies it as its source, and the arrow buttons search it.
    /// </summary>
    private List<HeroAndHeroSkinModel> _heroModelNewDataList = new List<HeroAndHeroSkinModel>();

    /// <summary>
    /// Cleared while an equip request is pending, so the arrow buttons do nothing until RefreshInfo
    /// runs.
    /// </summary>
    public bool _isQieHuna = true;
    /// <summary>
    /// Wires the six buttons once; the state for each opening is reset in OnOpen instead.
    /// </summary>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.btnClose, OnCloseClick);
        CommonFunction.SetButtonClick(mono.btnGet, OnGetClick);
        CommonFunction.SetButtonClick(mono.btnUse, OnUseClick);
        CommonFunction.SetButtonClick(mono.btnBuy, OnBuyClick);
        CommonFunction.SetButtonClick(mono.Btn_Left, OnLeftClick);
        CommonFunction.SetButtonClick(mono.Btn_Right, OnRightClick);
    }

    public override void OnOpen()
    {
        base.OnMidOpen();
        // Unity's Object.Destroy is deferred to the end of the frame, so childCount stays fixed
        // during the loop and the index loop reaches every old model.
        for (int i = 0; i < mono.Obj_Achors.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(mono.Obj_Achors.transform.GetChild(i).gameObject);
        }
        _isLoadAllModel = false;
        _isQieHuna = true;
        // Clearing the cache is required because the spawn callback uses Dictionary.Add, which
        // throws on an id that is already present.
        _modelList.Clear();
        _heroModelNewDataList.Clear();
        // A hero update broadcast then redraws the current entry through RefreshInfo; OnClose
        // unregisters it.
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshHeroDetailInfo, RefreshInfo);
    }

    public override void OnClose()
    {
        base.OnMidClose();
        for (int i = 0; i < mono.Obj_Achors.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(mono.Obj_Achors.transform.GetChild(i).gameObject);
        }
        _isLoadAllModel = false;
        _modelList.Clear();
        _heroModelNewDataList.Clear();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshHeroDetailInfo);
    }

    #region  按钮事件
    /// <summary>
    /// Goes through OnClose, so the models are destroyed and the broadcast is unregistered.
    /// </summary>
    private void OnCloseClick(GameObject obj)
    {
        OnClose();
    }

    private void OnGetClick(GameObject obj)
    {
        // Resolves the current entry to its base hero through heroAppoint. If that hero is not
        // owned and the fragment count reaches heroExchangeCost, it requests the exchange: 60
        // fragments against a cost of 60 sends the request, 59 does not. The window closes either
        // way once both lookups succeed.
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_curHeroId);
        if (refHero == null) return;
        refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(refHero.heroAppoint);
        if (refHero == null) return;
        HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(refHero.heroId);
        if (heroInfo == null)
        {
            ItemInfo item = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(refHero.costItemId);
            int haveFrag = 0;
            if (item != null)
                haveFrag = item.count;
            if (haveFrag >= refHero.heroExchangeCost)
            {
                BaseMgrSingleton<MgrHero>.Instance.ReqHeroAddItem(refHero.heroId);
            }
        }
        OnClose();
    }

    private void OnUseClick(GameObject obj)
    {
        // Equips the current entry only when the base hero is owned and the entry differs from its
        // heroSkinId. The arrow buttons are then locked until the refresh broadcast calls
        // RefreshInfo.
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_curHeroId);
        if (refHero == null) return;
        HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(refHero.heroAppoint);
        if (heroInfo != null)
        {
            if (refHero.heroId != heroInfo.heroSkinId)
            {
                _isQieHuna = false;
                BaseMgrSingleton<MgrHero>.Instance.ReqHeroUpdateSkin(refHero.heroId);
            }
        }
    }

    private void OnBuyClick(GameObject obj)
    {
        // Disables the ModelMono on the centred model before opening the skin purchase window for
        // the current id.
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_curHeroId);
        if (refHero == null) return;
        ShowModelEnable(false);
        BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.OnOpen();
        BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.SetData(refHero.heroId);
    }

    public void ShowModelEnable(bool _bol)
    {
        // The centred model must already be in _modelList under _curHeroId, because the indexer is
        // used without a check.
        GameObject _go = _modelList[_curHeroId];
        ModelMono _mono = _go.GetComponent<ModelMono>();
        _mono.enabled = _bol;
    }
    private void OnLeftClick(GameObject obj)
    {
        // Finds the current id's position in the ring list and steps back one, wrapping around.
        // ShowData puts the current entry first, so the index is normally 0 and the step lands on
        // the last entry. If the id is not found, the scan ends at Count and the step gives Count
        // - 1.
        if (!_isQieHuna)
            return;
        int _index = 0;
        foreach (var item in _heroModelNewDataList)
        {
            if (item.HeroId == _curHeroId)
                break;
            _index++;
        }
        _index--;
        if (_index < 0)
        {
            _index = _heroModelNewDataList.Count - 1;
        }
        int _id = _heroModelNewDataList[_index].HeroId;
        SetHeroInfo(_id);
    }

    private void OnRightClick(GameObject obj)
    {
        // Uses the same search as OnLeftClick but steps forward: from index 0 in a three-entry
        // ring this selects index 1, and an index at or past Count wraps to 0.
        if (!_isQieHuna)
            return;
        int _index = 0;
        foreach (var item in _heroModelNewDataList)
        {
            if (item.HeroId == _curHeroId)
                break;
            _index++;
        }
        _index++;
        if (_index >= _heroModelNewDataList.Count)
        {
            _index = 0;
        }
        int _id = _heroModelNewDataList[_index].HeroId;
        SetHeroInfo(_id);
    }

    #endregion

    //刷新人物信息
    private void RefreshInfo(params object[] _obj)
    {
        // Re-enables the arrow buttons after an equip result and redraws with _bol true, so
        // ShowModel only updates the owned markers instead of moving the ring again.
        _isQieHuna = true;
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_curHeroId);
        if (refHero != null)
        {
            SetData(refHero, true);
        }
    }

    //设置属性
    public void SetData(RefHero _refItem, bool _bol = false)
    {
        // Looks up the owned record of the base hero (heroAppoint) and centres its equipped skin
        // from heroSkinId. If the hero is not owned or the skin id has no table row, it logs an
        // error and centres the passed entry instead.
        HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_refItem.heroAppoint);
        if (heroInfo != null)
        {
            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(heroInfo.heroSkinId);
            if (refHero == null)
            {
                DebugGame.Log("数据有异常，请检查！！！！", DebugColor.Red);
                _curHeroId = _refItem.heroId;
            }
            else
            {
                _curHeroId = refHero.heroId;
            }
        }
        else
        {
            DebugGame.Log("数据有异常，请检查！！！！", DebugColor.Red);
            _curHeroId = _refItem.heroId;
        }
        // _bol is passed on to ShowModel; true keeps the models where they are.
        SetHeroInfo(_curHeroId, _bol);
    }

    //给一些公共的赋值
    private void SetHeroBaseInfo(RefHero _refItem)
    {
        RefHero refHeroBase = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_refItem.heroAppoint); //拿到绑定的英雄
        // Everything below is read from the base hero except the description and the exchange
        // cost, which come from _refItem. If the base row is missing, nothing is updated.
        if (refHeroBase != null)
        {
            CommonFunction.SetText(mono.heroDes, _refItem.heroDescribe.Trim());
            //碎片赋值
            CommonFunction.SetObjActive(mono.symbolFragObj, false);
            CommonFunction.SetObjActive(mono.fragSlider.gameObject, false);
            CommonFunction.SetObjActive(mono.btnGet, false);
            CommonFunction.SetIcon(mono.passiveSkillIcon, refHeroBase.HeroPassiveSkillIcon);
            CommonFunction.SetText(mono.passiveSkillName, refHeroBase.HeroPassiveSkillName);
            CommonFunction.SetText(mono.passiveSkillDes, refHeroBase.HeroPassiveSkillContent);
            RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(refHeroBase.heroSkillId);
            if (refSkill != null)
            {
                CommonFunction.SetIcon(mono.skillIcon, refSkill.skillIcon);
                CommonFunction.SetText(mono.skillName, refSkill.skillName);
                CommonFunction.SetText(mono.skillDes, refSkill.skillDescribe);
            }
            // Shows the first InitHp pips and hides the rest: with InitHp 3 and five pips, indices
            // 0 to 2 are on and 3 to 4 are off. The AP and SP rows below work the same way.
            for (int i = 0; i < mono.initHpList.Count; i++)
            {
                if (i < refHeroBase.InitHp)
                {
                    CommonFunction.SetObjActive(mono.initHpList[i], true);
                }
                else
                {
                    CommonFunction.SetObjActive(mono.initHpList[i], false);
                }
            }
            for (int i = 0; i < mono.initApList.Count; i++)
            {
                if (i < refHeroBase.InitAp)
                {
                    CommonFunction.SetObjActive(mono.initApList[i], true);
                }
                else
                {
                    CommonFunction.SetObjActive(mono.initApList[i], false);
                }
            }

            for (int i = 0; i < mono.initSpList.Count; i++)
            {
                if (i < refHeroBase.InitSp)
                {
                    CommonFunction.SetObjActive(mono.initSpList[i], true);
                }
                else
                {
                    CommonFunction.SetObjActive(mono.initSpList[i], false);
                }
            }
            //没有获得的时候，显示碎片进度
            HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(refHeroBase.heroId);
            if (heroInfo == null)
            {
                //碎片赋值
                CommonFunction.SetObjActive(mono.symbolFragObj, true);
                CommonFunction.SetObjActive(mono.fragSlider.gameObject, true);

                ItemInfo item = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(refHeroBase.costItemId);
                int curCount = 0; //现有的数量
                if (item != null)
                {
                    curCount = item.count;
                }
                else
                {
                    curCount = 0;
                }
                CommonFunction.SetText(mono.currentFrag, curCount.ToString());
                CommonFunction.SetText(mono.maxFrag, _refItem.heroExchangeCost.ToString());
                // Progress ratio computed in float: for example, 30 fragments against a cost of 60
                // gives 0.5 rather than an integer 0.
                mono.fragSlider.value = curCount / float.Parse(_refItem.heroExchangeCost.ToString());
                // The get button appears only once the count reaches the cost, matching the check
                // in OnGetClick.
                if (curCount >= _refItem.heroExchangeCost)
                {
                    CommonFunction.SetObjActive(mono.btnGet, true);
                }
            }
        }
    }


    /// <summary>
    /// 设置英雄的基础信息
    /// </summary>
    /// <param name="_heroId"></param>
    public void SetHeroInfo(int _heroId, bool _isBool = false)
    {
        // Every optional panel and button is hidden first, so only those chosen by the branches
        // below stay visible.
        _curHeroId = _heroId;
        CommonFunction.SetObjActive(mono.btnBuy, false);
        CommonFunction.SetObjActive(mono.translateObj2, false);
        CommonFunction.SetObjActive(mono.translateObj, false);
        CommonFunction.SetObjActive(mono.btnUse, false);
        CommonFunction.SetObjActive(mono.objPanelHave, false);
        CommonFunction.SetObjActive(mono.objPanelSeason, false);
        CommonFunction.SetObjActive(mono.objPanelLimitEvent, false);
        CommonFunction.SetObjActive(mono.objPanelLimitTime, false);
        CommonFunction.SetObjActive(mono.objCurrency, false);
        CommonFunction.SetObjActive(mono.objPanelUnknow, false);
        CommonFunction.SetObjActive(mono.objNoHero, false);
        // Ids of zero or below are the placeholder entries from ShowData. They get the unknown
        // panel, and the model ring is still refreshed.
        if (_heroId <= 0)
        {
            CommonFunction.SetText(mono.heroBackGround, "未知");
            CommonFunction.SetObjActive(mono.objPanelUnknow, true);
            ShowModel(_heroId, _isBool);
            // For the placeholder matching the id, fills the shared info from the base hero when
            // that hero is owned.
            for (int i = 0; i < _heroModelNewDataList.Count; i++)
            {
                HeroAndHeroSkinModel _modelItem = _heroModelNewDataList[i];
                if (_modelItem != null)
                {
                    if (_modelItem.HeroId == _heroId)
                    {
                        HeroInfo _info = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_modelItem.HeroNormalId);
                        if (_info != null)
                        {
                            RefHero _ref = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_modelItem.HeroNormalId);
                            SetHeroBaseInfo(_ref);
                            CommonFunction.SetObjActive(mono.translateObj, true);
                        }
                    }
                }
            }
        }
        else
        {
            // refHeroOri is the selected entry (a skin or the hero itself) and refHero is its base
            // hero. Name and stats come from the base; the background label is either fixed text
            // for the base form or the skin's own name.
            RefHero refHeroOri = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_heroId);
            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(refHeroOri.heroAppoint);
            SetHeroBaseInfo(refHero);
            CommonFunction.SetText(mono.heroName, refHero.heroName.ToString().Trim());
            if (refHero.heroId == refHeroOri.heroId)
            {
                CommonFunction.SetText(mono.heroBackGround, "经典");
            }
            else
            {
                CommonFunction.SetText(mono.heroBackGround, refHeroOri.heroName.ToString().Trim());
            }
            // heroTranslateInfo is the owned record for the selected entry and heroInfo is the one
            // for its base hero; the panels below depend on both.
            HeroInfo heroTranslateInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(refHeroOri.heroId);
            HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(refHeroOri.heroAppoint);
            if (heroInfo != null)//如果有这个英雄
            {
                CommonFunction.SetObjActive(mono.translateObj, true);
                if (heroTranslateInfo != null)//如果有这个转换的皮肤
                {
                    // An owned entry whose heroId equals its heroSkinId gets translateObj2; any
                    // other owned entry offers the use button.
                    if (heroTranslateInfo.heroId == heroTranslateInfo.heroSkinId)
                    {
                        CommonFunction.SetObjActive(mono.translateObj2, true);
                    }
                    else
                    {
                        CommonFunction.SetObjActive(mono.btnUse, true);
                    }
                }
                else
                {
                    // For an unowned skin, its trade row decides between a season-only panel, an
                    // event panel, a limited-time panel, or the buy button with its price.
                    RefSkinTrade refSkinTrade = BaseRefDataSingleton<RefSkinTradeList>.Instance.GetRefSkinTradeById(refHeroOri.heroId);
                    bool _ShowButton = false;
                    if (refSkinTrade != null)
                    {
                        if (refSkinTrade.skinTradeType == 4)   //只能赛季获取
                        {
                            CommonFunction.SetObjActive(mono.objPanelSeason, true);
                        }
                        else if (refSkinTrade.skinTradeType == 5)  //活动限制
                        {
                            CommonFunction.SetObjActive(mono.objPanelLimitEvent, true);
                        }
                        else if (refSkinTrade.skinTradeType == 9)   //限时售卖
                        {
                            // skinLimit is parsed as a date and compared with today at midnight,
                            // and Days counts the whole days left. A limit five days ahead gives 5
                            // and shows the buy button; a same-day or past limit gives 0 or less
                            // and shows the limited-time panel instead.
                            DateTime Day = DateTime.Parse(refSkinTrade.skinLimit);
                            DateTime Day2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                            var Days = Day.Subtract(Day2).Days;
                            if (Days <= 0)
                            {
                                CommonFunction.SetObjActive(mono.objPanelLimitTime, true);
                            }
                            else
                            {
                                _ShowButton = true;
                            }
                        }
                        else
                        {
                            _ShowButton = true;
                        }
                    }
                    else
                    {
                        _ShowButton = true;
                    }
                    if (_ShowButton)
                    {
                        CommonFunction.SetObjActive(mono.btnBuy, true);
                        CommonFunction.SetObjActive(mono.objCurrency, true);
                        // refSkinTrade is null when the skin has no trade entry; _ShowButton
                        // is also set in that case, so no price is shown then.
                        if (refSkinTrade == null)
                        {
                            CommonFunction.SetObjActive(mono.objCurrency, false);
                        }
                        else if (refSkinTrade.skinBuyType == 1)    //水晶购买
                        {
                            CommonFunction.SetText(mono.txtCurrencyValue, refSkinTrade.skinBuyForCrystals.ToString());
                        }
                        else
                        {
                            CommonFunction.SetText(mono.txtCurrencyValue, refSkinTrade.skinBuyForGoin.ToString());
                        }
                    }
                }
            }
            else
            {
                // When the base hero is not owned, only the no-hero panel is shown.
                CommonFunction.SetObjActive(mono.objNoHero, true);
            }
            // The model ring is keyed by the selected entry's own id, not by the base hero's id.
            ShowModel(refHeroOri.heroId, _isBool);
        }
    }

    //显示模型
    private void ShowModel(int _heroId, bool _bool)
    {
        // ShowData also rebuilds _heroModelNewDataList and the slot layout for the current id, so
        // it must run before the models are spawned or moved.
        List<HeroAndHeroSkinModel> _heroModelDataList = ShowData(_heroId); ;
        // On the first call after opening, every model is requested and its instance is built in
        // the callback; later calls reuse _modelList.
        if (!_isLoadAllModel)
        {
            foreach (var _itemData in _heroModelDataList)
            {
                // Each callback instantiates the loaded prefab, parents it under Obj_Achors at the
                // slot position and scale, and styles it by whether it is centred, a placeholder,
                // or neither.
                BaseMgrSingleton<MgrModel>.Instance.GetModelObj(_itemData.HeroModel, (UiModelItem item) =>
                {
                    GameObject _obj = GameObject.Instantiate(item.obj);
                    ModelMono ai = _obj.GetComponent<ModelMono>();
                    if (_curHeroId == _itemData.HeroId)
                    {
                        ai.enabled = true;
                    }
                    else
                    {
                        ai.enabled = false;
                    }
                    _obj.transform.SetParent(mono.Obj_Achors.transform);
                    _obj.transform.localPosition = _itemData.HeroLocalPosition;
                    _obj.transform.localScale = _itemData.HeroLocalScale;

                    // Placeholders get the unknown overlay, a disabled ModelMono, a frozen
                    // animator (speed 0) and the unknown material. Three listed base ids play a
                    // state by name; the others use the Run trigger.
                    if (_itemData.HeroIsUnknown)
                    {
                        ai.enabled = false;
                        CommonFunction.SetObjActive(ai.unKnownModel, true);
                        if (_itemData.HeroNormalId == 30010 || _itemData.HeroNormalId == 30021 || _itemData.HeroNormalId == 30003)
                        {
                            ai.playerAni.Play("KnowModel");
                        }
                        else
                        {
                            ai.playerAni.SetTrigger("Run");
                        }
                        ai.playerAni.speed = 0;
                        ai.smRender.material = ai.unknownTexture;

                    }
                    else
                    {
                        CommonFunction.SetObjActive(ai.unKnownModel, false);
                        if (_curHeroId == _itemData.HeroId)
                        {
                            ai.playerAni.SetTrigger("Attack");
                            ai.smRender.material = ai.selectTexture;
                        }
                        else
                        {
                            ai.playerAni.SetTrigger("Run");
                            ai.smRender.material = ai.unSelectTexture;
                        }
                    }
                    // The layer is set on every transform in the hierarchy, not only on the root.
                    foreach (var tranf in _obj.GetComponentsInChildren<Transform>())
                    {
                        tranf.gameObject.layer = 5;
                    }
                    // Dictionary.Add throws on a repeated id, which is why OnOpen and OnClose
                    // clear this cache.
                    _modelList.Add(_itemData.HeroId, _obj);
                    //设置是否解锁UI展示
                    HeroInfo _heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_itemData.HeroId);
                    // The marker shows when the owned record for this id has heroId equal to
                    // heroSkinId; unowned ids and placeholders hide it.
                    if (_heroInfo != null)
                    {
                        if (_heroInfo.heroId == _heroInfo.heroSkinId)
                        {
                            CommonFunction.SetObjActive(ai.selectModel, true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(ai.selectModel, false);
                        }
                    }
                    else
                    {
                        CommonFunction.SetObjActive(ai.selectModel, false);
                    }
                });
            }
            // The flag is set once the requests are issued, not when the callbacks finish. Ids
            // whose callback has not yet run are skipped later by the ContainsKey check.
            _isLoadAllModel = true;
        }
        else
        {
            foreach (var item in _heroModelDataList)
            {
                if (_modelList.ContainsKey(item.HeroId))
                {
                    GameObject _go = _modelList[item.HeroId];
                    ModelMono _mono = _go.GetComponent<ModelMono>();
                    // With _bool false, the cached model is restyled and tweened to its new slot;
                    // with _bool true, only the marker below is updated.
                    if (!_bool)
                    {
                        if (_curHeroId == item.HeroId)
                        {
                            _mono.enabled = true;
                        }
                        else
                        {
                            _mono.enabled = false;
                        }
                        if (item.HeroIsUnknown)
                        {
                            CommonFunction.SetObjActive(_mono.unKnownModel, true);
                            _mono.enabled = false;
                            if (item.HeroNormalId == 30010 || item.HeroNormalId == 30021 || item.HeroNormalId == 30003)
                            {
                                _mono.playerAni.Play("KnowModel");
                            }
                            else
                            {
                                _mono.playerAni.SetTrigger("Run");
                            }
                            _mono.playerAni.speed = 0;
                            _mono.smRender.material = _mono.unknownTexture;
                        }
                        else
                        {
                            CommonFunction.SetObjActive(_mono.unKnownModel, false);
                            if (_curHeroId == item.HeroId)
                            {
                                _mono.playerAni.SetTrigger("Attack");
                                _mono.smRender.material = _mono.selectTexture;
                            }
                            else
                            {
                                _mono.playerAni.SetTrigger("Run");
                                _mono.smRender.material = _mono.unSelectTexture;
                            }
                            _mono.playerAni.transform.localRotation = new Quaternion(0, 0, 0, 0);
                        }
                        // Position and scale tween over mono._modelChangeSpeed with OutCubic
                        // easing, so the ring appears to turn toward the new centre.
                        _go.transform.DOLocalMove(item.HeroLocalPosition, mono._modelChangeSpeed).SetEase(Ease.OutCubic);
                        _go.transform.DOScale(item.HeroLocalScale, mono._modelChangeSpeed).SetEase(Ease.OutCubic);
                    }
                    //设置是否解锁UI展示
                    HeroInfo _heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(item.HeroId);
                    if (_heroInfo != null)
                    {
                        if (_heroInfo.heroId == _heroInfo.heroSkinId)
                        {
                            CommonFunction.SetObjActive(_mono.selectModel, true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(_mono.selectModel, false);
                        }
                    }
                    else
                    {
                        CommonFunction.SetObjActive(_mono.selectModel, false);
                    }

                }
            }
        }
    }
    //将数据组装成UI需要的数据
    private List<HeroAndHeroSkinModel> ShowData(int _heroId)
    {
        // On the first call the list is built from the table rows sharing the base hero's
        // heroAppoint. Later calls copy the previous ring, so the same entries are kept.
        List<HeroAndHeroSkinModel> _heroModelDataList = new List<HeroAndHeroSkinModel>();
        if (!_isLoadAllModel)
        {
            RefHero _basicsRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_heroId);
            List<RefHero> _ListRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefListByHeroAppointId(_basicsRef.heroAppoint); //拿到所有皮肤的列表
            foreach (var item in _ListRef)
            {
                HeroAndHeroSkinModel _model = new HeroAndHeroSkinModel();
                _model.HeroId = item.heroId;
                _model.HeroNormalId = _basicsRef.heroAppoint;
                _model.HeroIsUnknown = false;
                _model.HeroModel = item.heroModel;
                _model.HeroLocalPosition = Vector3.one;
                _model.HeroLocalScale = Vector3.one;
                _heroModelDataList.Add(_model);
            }
            RefHero _normalRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_basicsRef.heroAppoint); //拿到绑定的英雄
            // Pads the list to three entries with placeholders that use the base hero's model and
            // id -baseId + i. For example, one skin row and base id 30 give placeholder ids -29
            // and -28.
            for (int i = _heroModelDataList.Count; i < 3; i++)
            {
                HeroAndHeroSkinModel _model2 = new HeroAndHeroSkinModel();
                _model2.HeroId = -_normalRef.heroId + i;
                _model2.HeroNormalId = _basicsRef.heroAppoint;
                _model2.HeroIsUnknown = true;
                _model2.HeroModel = _normalRef.heroModel;
                _model2.HeroLocalPosition = Vector3.one;
                _model2.HeroLocalScale = Vector3.one;
                _heroModelDataList.Add(_model2);
            }
        }
        else
        {
            foreach (var item in _heroModelNewDataList)
            {
                _heroModelDataList.Add(item);
            }
        }
        // Rotates the list so the current id comes first. From [A, B, C] with B current, the first
        // loop adds B and C and the second adds A, giving [B, C, A]. If the id is absent, the
        // first loop adds nothing and the second copies the whole list unchanged.
        _heroModelNewDataList.Clear();

        bool _isLoad = false; //是否之前就加载了
        foreach (var item in _heroModelDataList)
        {
            if (_curHeroId == item.HeroId)
            {
                _isLoad = true;
                _heroModelNewDataList.Add(item);
                continue;
            }
            if (_isLoad)
            {
                _heroModelNewDataList.Add(item);
            }
        }
        if (_heroModelNewDataList.Count < _heroModelDataList.Count)
        {
            foreach (var item in _heroModelDataList)
            {
                if (_curHeroId == item.HeroId)
                {
                    break;
                }
                _heroModelNewDataList.Add(item);
            }
        }
        // Slots lie on a circle of radius 400 centred at z = -599, starting at 270 degrees, so the
        // first (current) entry sits at the front at z = -999.
        Vector3 _centerPos = new Vector3(0, 0, -599);

        // Integer step: three entries give 120 degrees, and seven give 51 after truncation.
        int _angle = 360 / _heroModelNewDataList.Count;
        int _num = 0;
        foreach (var item in _heroModelNewDataList)
        {
            //计算物体的间距半径
            float _degree = ((270 + _angle * _num) * Mathf.PI / 180);
            Vector3 _vec = new Vector3(_centerPos.x + 400 * Mathf.Cos(_degree), 0f, _centerPos.z + 400 * Mathf.Sin(_degree));
            Vector3 _newPos = new Vector3(_vec.x, _vec.y, _vec.z);
            item.HeroLocalPosition = _newPos;
            Vector3 _newVEc;
            // Scale grows toward the front: with three entries the current one at z = -999 gets 8,
            // and the two at z ≈ -399 get 4.
            if (_vec.z <= -800)
            {
                _newVEc = Vector3.one * 8;
            }
            else if (_vec.z <= -500 && _vec.z > -800f)
            {
                _newVEc = Vector3.one * 6;
            }
            else if (_vec.z <= -200 && _vec.z > -500f)
            {
                _newVEc = Vector3.one * 4;
            }
            else
            {
                _newVEc = Vector3.one * 2;
            }
            item.HeroLocalScale = _newVEc;
            _num++;
        }
        return _heroModelNewDataList;
    }
}

/// <summary>
/// Data for one ring entry: its id, base hero id, placeholder flag, model key, and the slot
/// position and scale computed by ShowData.
/// </summary>
public class HeroAndHeroSkinModel
{
    public int HeroId;
    public int HeroNormalId;
    public bool HeroIsUnknown;
    public string HeroModel;
    public Vector3 HeroLocalPosition;
    public Vector3 HeroLocalScale;
}
