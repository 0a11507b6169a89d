/*
 * Renders rewards either as a grid of pooled SubWndRewardItem cells or, for a single unconverted
 * hero chip, skill chip or hero skin, as one large showcase. SetAnimIsPlay parses a JSON array
 * into RewardInfo objects after an intro model animation. SetRewardAndOpen can first play the
 * summon book whose bookId matches. Both wait mono.AnimTime through MgrTimeDelegate, restore the
 * background, close button and reward area, play sound 2 and then call SetReward. A cell's SetData
 * hides every part first, then shows only the parts for the item: by summonType when _isReward is
 * false, by itemType when it is true.
 */
using System;
using System.Collections.Generic;
using SocketProtocol;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward cell; clicking it opens WndItemDetail with the RewardInfo last passed to SetData.
/// </summary>
public class SubWndRewardItem : BaseSubWndItem<WndRewardItemMono>
{
    /// <summary>
    /// Set by SetData and read by OnClick, so a click always shows the cell's current data.
    /// </summary>
    private RewardInfo info;
    /// <summary>
    /// Taken from the cell's mono at Init; SetData disables it and then enables it again before
    /// playing a clip.
    /// </summary>
    private Animator anim;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        // Clearing the listeners first means calling Init again on the same object does not stack
        // duplicate click handlers.
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() => OnClick());
        anim = mono.GetComponent<Animator>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// Starts by disabling the animator and hiding every icon, frame, name and trade part, so a
    /// reused cell shows nothing left over from its previous data.
    /// </summary>
    public void SetData(RewardInfo _info, bool _isReward)
    {
        info = _info;
        anim.enabled = false;
        CommonFunction.SetObjActive(mono.objHeroPiece, false);
        CommonFunction.SetObjActive(mono.objSkillPiece, false);
        CommonFunction.SetObjActive(mono.Obj_HeroFrame, false);
        CommonFunction.SetObjActive(mono.Obj_SkillFrame, false);
        CommonFunction.SetObjActive(mono.Obj_Trade, false);
        CommonFunction.SetObjActive(mono.imgCurrency.gameObject, false);
        CommonFunction.SetObjActive(mono.imgSkin.gameObject, false);
        CommonFunction.SetObjActive(mono.imgFace.gameObject, false);
        CommonFunction.SetObjActive(mono.imgOtherItem.gameObject, false);
        CommonFunction.SetObjActive(mono.Obj_ImgIconGold, false);
        CommonFunction.SetObjActive(mono.Txt_Name.gameObject, false);
        CommonFunction.SetObjActive(mono.txtHeroname.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, false);

        if (!_isReward)
        {
            // With no refItem the cell stays fully hidden and its animator stays disabled, and no
            // clip plays.
            if (info.refItem == null)
            {
                return;
            }

            // All four name texts get the item name here; the branches below choose which of them
            // becomes visible and may overwrite Txt_Name.
            CommonFunction.SetText(mono.Txt_Name, info.refItem.itemName);
            CommonFunction.SetText(mono.txtHeroname, info.refItem.itemName);
            CommonFunction.SetText(mono.txtSkillName, info.refItem.itemName);
            CommonFunction.SetText(mono.txtSkinName, info.refItem.itemName);
            CommonFunction.SetText(mono.Txt_Count, info.itemAddCount.ToString());

            // Any summonType except 0, 3 and 4 forces the count to "1" and shows Txt_Name.
            // Example: summonType 1 shows the hero name looked up by itemId, summonType 2 shows
            // the skill name, and any other such value keeps refItem.itemName.
            if (info.summonType != 0 && info.summonType != 3 && info.summonType != 4)
            {
                CommonFunction.SetText(mono.Txt_Count, "1");
                string name = info.refItem.itemName;
                if (info.summonType == 1)
                {
                    name = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(info.itemId).heroName;
                }
                else if (info.summonType == 2)
                {
                    name = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(info.itemId).skillName;
                }

                CommonFunction.SetText(mono.Txt_Name, name);
                CommonFunction.SetObjActive(mono.Txt_Name.gameObject, true);
            }

            // Only summonType 0 shows a chip piece marker, chosen from refItem.itemType; the
            // repeated null checks are already guaranteed by the early return above.
            if (info.summonType == 0)
            {
                if (info.refItem != null && info.refItem.itemType == IO.Operations.ItemType.HeroChip)
                {
                    CommonFunction.SetObjActive(mono.objHeroPiece, true);
                }
                else if (info.refItem != null && info.refItem.itemType == IO.Operations.ItemType.SkillChip)
                {
                    CommonFunction.SetObjActive(mono.objSkillPiece, true);
                }
            }

            // For summonType 1 the hero frame gets the hero icon, and the visible txtHeroname
            // shows refItem.itemName set above, not the hero name.
            CommonFunction.SetObjActive(mono.Obj_HeroFrame, info.summonType == 1);
            if (info.summonType == 1)
            {
                CommonFunction.SetIcon(mono.imgHeroIcon,
                    BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(info.itemId).heroIcon);
                CommonFunction.SetObjActive(mono.txtHeroname.gameObject, true);
            }

            CommonFunction.SetObjActive(mono.Obj_SkillFrame, info.summonType == 2);
            if (info.summonType == 2)
            {
                CommonFunction.SetIcon(mono.imgSkillIcon,
                    BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(info.itemId).skillIcon);
                CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
            }

            // An exchanged reward shows the gold icon and plays the Subitem1 clip at once. After a
            // 1500 delay in TimerSystem units, the trade part appears with itemExchangeCount, read
            // from the _info captured in this call.
            if (info.isExchange)
            {
                CommonFunction.SetObjActive(mono.Obj_ImgIconGold, true);
                anim.enabled = true;
                anim.Play("Subpanel_Reward_Subitem1");
                TimerSystem.Inst.AddTimer(1500, () =>
                {
                    CommonFunction.SetObjActive(mono.Obj_Trade, true);
                    CommonFunction.SetText(mono.Txt_currency, _info.itemExchangeCount.ToString());
                });
            }
            else
            {
                anim.enabled = true;
                anim.Play("Subpanel_Reward_Subitiem");
            }
        }
        else
        {
            // Reward mode takes the count from itemAddCount unchanged and picks the visual by the
            // item's numeric itemType. Types not listed in the switch show only the count.
            CommonFunction.SetText(mono.Txt_Count, info.itemAddCount.ToString());
            switch (info.itemType)
            {
                // These four types are drawn as a currency icon with the name from RefItemList; a
                // missing entry only logs and leaves the icon hidden.
                case (int)ItemType.HP:
                case (int)ItemType.OrdinarySoulCrystal:
                case (int)ItemType.MaxHp:
                case (int) ItemType.OrdinaryShopShckel:
                    RefItem ri = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(info.itemId);
                    if (ri != null)
                    {
                        CommonFunction.SetObjActive(mono.imgCurrency.gameObject, true);
                        CommonFunction.SetObjActive(mono.Txt_Name.gameObject, true);
                        CommonFunction.SetText(mono.Txt_Name, ri.itemName);
                        CommonFunction.SetIcon(mono.imgCurrency, ri.itemIcon);
                    }
                    else
                        DebugGame.Log("ItemId:" + info.itemId + "不存在该数据！", DebugColor.Red);
                    break;
                // Hero chips are drawn in the full hero frame with the hero's icon and name,
                // looked up by itemId in RefHeroList.
                case (int)ItemType.HeroChip:
                    RefHero rh = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(info.itemId);
                    if (rh != null)
                    {
                        CommonFunction.SetObjActive(mono.Obj_HeroFrame, true);
                        CommonFunction.SetIcon(mono.imgHeroIcon, rh.heroIcon);
                        CommonFunction.SetText(mono.txtHeroname, rh.heroName);
                        CommonFunction.SetObjActive(mono.txtHeroname.gameObject, true);
                    }
                    else
                        DebugGame.Log("ItemId:" + info.itemId + "不存在该数据！", DebugColor.Red);
                    break;
                case (int)ItemType.SkillChip:
                    RefSkill rs = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(info.itemId);
                    if (rs != null)
                    {
                        CommonFunction.SetObjActive(mono.Obj_SkillFrame, true);
                        CommonFunction.SetIcon(mono.imgSkillIcon, rs.skillIcon);
                        CommonFunction.SetText(mono.txtSkillName, rs.skillName);
                        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                    }
                    else
                        DebugGame.Log("ItemId:" + info.itemId + "不存在该数据！", DebugColor.Red);
                    break;
                // Expressions use the face image and show their name in Txt_Name.
                case (int)ItemType.Expression:
                    RefExpression rs_e =
                        BaseRefDataSingleton<RefExpressionList>.Instance.GetExpressionByExpressionId(info.itemId);
                    if (rs_e != null)
                    {
                        CommonFunction.SetObjActive(mono.imgFace.gameObject, true);
                        CommonFunction.SetIcon(mono.imgFace, rs_e.expressionIcon);
                        CommonFunction.SetText(mono.Txt_Name, rs_e.expressionName);
                        CommonFunction.SetObjActive(mono.Txt_Name.gameObject, true);
                    }
                    else
                        DebugGame.Log("ItemId:" + info.itemId + "不存在该数据！", DebugColor.Red);
                    break;
                // These types are looked up in RefItemList, and the entry's own itemType then
                // picks the visual. OtherItem uses imgOtherItem, HeroChip and SkillChip use the
                // piece icons with their names, and anything else shows the name only.
                case (int)ItemType.Tears:
                case (int)ItemType.MaxHpRestoreFromKill:
                case (int)ItemType.BookOffsetRate:
                case (int)ItemType.NextRoomHp:
                    RefItem ri_1 = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(info.itemId);
                    if (ri_1 != null)
                    {
                        if (ri_1.itemType == IO.Operations.ItemType.OtherItem)
                        {
                            CommonFunction.SetObjActive(mono.imgOtherItem.gameObject, true);
                            CommonFunction.SetIcon(mono.imgOtherItem, ri_1.itemIcon);
                            CommonFunction.SetText(mono.Txt_Name, ri_1.itemName);
                            CommonFunction.SetObjActive(mono.Txt_Name.gameObject, true);
                        }
                        else if (ri_1.itemType == IO.Operations.ItemType.HeroChip)
                        {
                            CommonFunction.SetObjActive(mono.objHeroPiece, true);
                            CommonFunction.SetIcon(mono.imgHeroPieceIcon, ri_1.itemIcon);
                            CommonFunction.SetText(mono.txtHeroname, ri_1.itemName);
                            CommonFunction.SetObjActive(mono.txtHeroname.gameObject, true);
                        }
                        else if (ri_1.itemType == IO.Operations.ItemType.SkillChip)
                        {
                            CommonFunction.SetObjActive(mono.objSkillPiece, true);
                            CommonFunction.SetIcon(mono.imgSkillPieceIcon, ri_1.itemIcon);
                            CommonFunction.SetText(mono.txtSkillName, ri_1.itemName);
                            CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                        }
                        else
                        {
                            CommonFunction.SetText(mono.Txt_Name, ri_1.itemName);
                            CommonFunction.SetObjActive(mono.Txt_Name.gameObject, true);
                        }
                    }
                    else
                        DebugGame.Log("ItemId:" + info.itemId + "不存在该数据！", DebugColor.Red);
                    break;
                // Skins are looked up in RefHeroList by itemId and show the hero's skinIcon with
                // the hero name as the skin name.
                case (int)ItemType.HeroSkin:
                    RefHero rh_1 = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(info.itemId);
                    if (rh_1 != null)
                    {
                        CommonFunction.SetObjActive(mono.imgSkin.gameObject, true);
                        CommonFunction.SetIcon(mono.imgSkin, rh_1.skinIcon);
                        CommonFunction.SetText(mono.txtSkinName, rh_1.heroName);
                        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, true);
                    }
                    else
                        DebugGame.Log("ItemId:" + info.itemId + "不存在该数据！", DebugColor.Red);
                    break;
            }

            // itemIsConvert equal to 1 marks a converted reward: the same gold icon, clip and
            // delayed trade part as the exchange case above, but showing itemConvertValue. Any
            // other value plays the plain clip.
            if (info.itemIsConvert == 1)
            {
                CommonFunction.SetObjActive(mono.Obj_ImgIconGold, true);
                anim.enabled = true;
                anim.Play("Subpanel_Reward_Subitem1");
                TimerSystem.Inst.AddTimer(1500, () =>
                {
                    CommonFunction.SetObjActive(mono.Obj_Trade, true);
                    CommonFunction.SetText(mono.Txt_currency, _info.itemConvertValue.ToString());
                });
            }
            else
            {
                anim.enabled = true;
                anim.Play("Subpanel_Reward_Subitiem");
            }
        }
    }

    void OnClick()
    {
        BaseWndSingleton<WndItemDetail, WndItemDetailMono>.Instance.SetInfoAndOpen(info);
    }
    
}

/// <summary>
/// Reward window; list is the grid's cell pool, which grows but never shrinks, and extra cells are
/// hidden when a later list is shorter.
/// </summary>
public class WndReward : BaseWndSingleton<WndReward, WndRewardMono>
{
    private List<SubWndRewardItem> list;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        list = new List<SubWndRewardItem>();
        CommonFunction.SetButtonClick(mono.Btn_Close, obj => { OnClose(); });
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Resets the grid's scroll position to the top each time the window opens. The close
        // button is shown here, but both animated entry paths hide it again until their delayed
        // callback runs.
        mono.Grid_Parents.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        CommonFunction.SetObjActive(mono.Btn_Close, true);
    }

    /// <summary>
    /// jsonData is read as an array indexed from 0 to GetLength()-1. Parsing happens inside the
    /// delayed callback, so the JSON is kept until it runs, and cells are always filled in summon
    /// mode, with _isReward false.
    /// </summary>
    public void SetAnimIsPlay(JsonValue jsonData)
    {
        OnOpen();
        CommonFunction.SetObjActive(mono.Obj_Bg, false);
        CommonFunction.SetObjActive(mono.Obj_ModelParents, true);
        CommonFunction.SetObjActive(mono.OBJ_Model, true);
        CommonFunction.SetObjActive(mono.Obj_RewardParents, false);
        CommonFunction.SetObjActive(mono.Btn_Close, false);
        // The callback runs after mono.AnimTime; until then only the intro model is visible, with
        // the background, reward area and close button hidden.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIWndRewardAnim, () =>
        {
            CommonFunction.SetObjActive(mono.OBJ_Model, false);
            CommonFunction.SetObjActive(mono.Obj_RewardParents, true);
            CommonFunction.SetObjActive(mono.Obj_Bg, true);
            CommonFunction.SetObjActive(mono.Btn_Close, true);
            MgrMusic.Instance.SoundPlayShot(2, 1.0f);
            List<RewardInfo> infoData = new List<RewardInfo>();
            for (int i = 0; i < jsonData.GetLength(); i++)
            {
                RewardInfo info = new RewardInfo(jsonData.Get(i));
                infoData.Add(info);
            }

            SetReward(infoData, false);
        }, mono.AnimTime, false);
    }

    /// <summary>
    /// _bol picks the summon book animation before showing the rewards, and _bookId selects which
    /// book model plays. Without _bol the rewards are drawn immediately.
    /// </summary>
    public void SetRewardAndOpen(List<RewardInfo> _infoList, bool _isReward, bool _bol = false, int _bookId = 0)
    {
        OnOpen();
        if (_bol)
        {

            CommonFunction.SetObjActive(mono.Obj_Bg, false);

            // Only a book whose bookId equals _bookId is shown. If none matches, for example with
            // the default 0 and no book using 0, no book appears but the delay still runs.
            for (int i = 0; i < mono.SummonBookModelList.Count; i++)
            {
                BookTypeInfo t = mono.SummonBookModelList[i];
                if (_bookId == t.bookId)
                {
                    CommonFunction.SetObjActive(t.bookPrefab, true);
                }
                else
                {
                    CommonFunction.SetObjActive(t.bookPrefab, false);
                }
            }

            CommonFunction.SetObjActive(mono.objAnchors, false);
            CommonFunction.SetObjActive(mono.objImgSkill.gameObject, false);
            CommonFunction.SetObjActive(mono.txtName.gameObject, false);
            CommonFunction.SetObjActive(mono.txtHeroName.gameObject, false);
            CommonFunction.SetObjActive(mono.txtSkillName.gameObject, false);
            CommonFunction.SetObjActive(mono.txtSkinName.gameObject, false);
            // Old showcase models are cleared before the book plays. Object.Destroy takes effect
            // at the end of the frame, so the children stay in place while the loop walks
            // childCount.
            for (int j = 0; j < mono.objAnchors.transform.childCount; j++)
            {
                UnityEngine.Object.Destroy(mono.objAnchors.transform.GetChild(j).gameObject);
            }

            CommonFunction.SetObjActive(mono.Obj_RewardParents, false);
            CommonFunction.SetObjActive(mono.Btn_Close, false);

            // After mono.AnimTime every book is hidden and the background, reward area and close
            // button return before the rewards are drawn.
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIWndRewardAnim, () =>
            {
                for (int i = 0; i < mono.SummonBookModelList.Count; i++)
                {
                    BookTypeInfo t = mono.SummonBookModelList[i];
                    CommonFunction.SetObjActive(t.bookPrefab, false);
                }
                CommonFunction.SetObjActive(mono.Obj_Bg, true);
                CommonFunction.SetObjActive(mono.Obj_RewardParents, true);
                CommonFunction.SetObjActive(mono.Btn_Close, true);
                MgrMusic.Instance.SoundPlayShot(2, 1.0f);
                SetReward(_infoList, _isReward);
            }, mono.AnimTime, false);
        }
        else
        {
            SetReward(_infoList, _isReward);
        }
    }

    /// <summary>
    /// First hides both display modes and destroys any previous showcase model, then picks the
    /// mode: a single-entry list gets the showcase only when it is unconverted and is a hero chip,
    /// skill chip or hero skin. Everything else uses the grid.
    /// </summary>
    private void SetReward(List<RewardInfo> _infoList, bool _isReward)
    {
        CommonFunction.SetObjActive(mono.objAnchors, false);
        CommonFunction.SetObjActive(mono.objImgSkill.gameObject, false);
        CommonFunction.SetObjActive(mono.objImgSkill.gameObject, false);
        CommonFunction.SetObjActive(mono.objReward, false);
        CommonFunction.SetObjActive(mono.objHero, false);
        CommonFunction.SetObjActive(mono.objSkill, false);
        CommonFunction.SetObjActive(mono.objSkin, false);
        CommonFunction.SetObjActive(mono.Grid_Parents.gameObject, false);
        CommonFunction.SetObjActive(mono.txtName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtHeroName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, false);
        for (int i = 0; i < mono.objAnchors.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(mono.objAnchors.transform.GetChild(i).gameObject);
        }

        if (_infoList.Count == 1)
        {
            var info = _infoList[0];
            if (info.itemIsConvert != 1)
            {
                // Example: one HeroChip with itemIsConvert 0 shows the 3D model and hero name. The
                // same entry with itemIsConvert 1, or two entries of any type, falls through to
                // the grid.
                if (info.itemType == (int)ItemType.HeroChip || info.itemType == (int)ItemType.SkillChip || info.itemType == (int)ItemType.HeroSkin)
                {
                    switch (info.itemType)
                    {
                        case (int)ItemType.HeroChip:
                        case (int)ItemType.HeroSkin:
                            RefHero rh = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(info.itemId);
                            // If the hero lookup fails, nothing is shown and the method still
                            // returns below, so the grid stays hidden too.
                            if (rh != null)
                            {
                                if (info.itemType == (int)ItemType.HeroChip)
                                {
                                    CommonFunction.SetObjActive(mono.objHero, true);
                                }
                                else
                                {
                                    CommonFunction.SetObjActive(mono.objSkin, true);
                                }

                                CommonFunction.SetObjActive(mono.objAnchors, true);
                                if (info.itemType == (int)ItemType.HeroChip)
                                {
                                    CommonFunction.SetText(mono.txtHeroName, rh.heroName);
                                    CommonFunction.SetObjActive(mono.txtHeroName.gameObject, true);
                                }
                                else
                                {
                                    CommonFunction.SetText(mono.txtSkinName, rh.heroName);
                                    CommonFunction.SetObjActive(mono.txtSkinName.gameObject, true);
                                }

                                // The model arrives through a callback, possibly later. The clone
                                // gets its ModelMono disabled, its Attack trigger set, its parent
                                // set to objAnchors, a local position of (0, 0, -999), a scale of
                                // 6, and every child moved to layer 5, Unity's built-in UI layer.
                                BaseMgrSingleton<MgrModel>.Instance.GetModelObj(rh.heroModel,
                                    (UiModelItem item) =>
                                    {
                                        GameObject go = UnityEngine.Object.Instantiate(item.obj);
                                        ModelMono _mono = go.GetComponent<ModelMono>();
                                        _mono.enabled = false;
                                        _mono.playerAni.SetTrigger("Attack");
                                        go.transform.SetParent(mono.objAnchors.transform);
                                        Vector3 pos = go.transform.localPosition;
                                        pos.z = -999;
                                        pos.y = 0;
                                        pos.x = 0;
                                        go.transform.localPosition = pos;
                                        Vector3 tmp = Vector3.one * 6;
                                        go.transform.localScale = tmp;
                                        foreach (var trans in go.GetComponentsInChildren<Transform>())
                                        {
                                            trans.gameObject.layer = 5;
                                        }
                                    });
                            }

                            break;
                        case (int)ItemType.SkillChip:
                            RefSkill rs = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(info.itemId);
                            if (rs != null)
                            {
                                CommonFunction.SetObjActive(mono.objSkill, true);
                                CommonFunction.SetObjActive(mono.objImgSkill.gameObject, true);
                                CommonFunction.SetIcon(mono.objImgSkill, rs.skillIcon);
                                CommonFunction.SetText(mono.txtSkillName, rs.skillName);
                                CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                            }

                            break;
                    }

                    // Returning here keeps the grid hidden, since a showcase reward is drawn only
                    // in the large view.
                    return;
                }
            }
        }

        CommonFunction.SetObjActive(mono.objReward, true);
        CommonFunction.SetObjActive(mono.Grid_Parents.gameObject, true);
        // Pool reuse: with 3 pooled cells and 5 entries, cells 0–2 are refilled and two new cells
        // are cloned from Obj_Item. With 5 pooled cells and 2 entries, cells 2–4 are hidden. Each
        // cell is shown before SetData is called.
        int DataNub = _infoList.Count;
        int ListNub = list.Count;

        for (int i = 0; i < DataNub; i++)
        {
            if (i > (ListNub - 1))
            {
                GameObject wnd = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Obj_Item.gameObject);
                SubWndRewardItem item = new SubWndRewardItem();
                item.Init(wnd);
                item.Show();
                item.SetData(_infoList[i], _isReward);
                list.Add(item);
            }
            else
            {
                list[i].Show();
                list[i].SetData(_infoList[i], _isReward);
            }
        }

        for (int i = DataNub; i < ListNub; i++)
        {
            list[i].Hide();
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // When the summon window is still showing, its animation is enabled again as this window
        // closes.
        if (BaseWndSingleton<WndSummon, WndSummonMono>.Instance.IsShow)
        {
            BaseWndSingleton<WndSummon, WndSummonMono>.Instance.SetAnimEnable(true);
        }

        // Restores the default layout, with the background and reward area on and the intro model
        // off, so the next plain open does not inherit an animation state.
        CommonFunction.SetObjActive(mono.Obj_Bg, true);
        CommonFunction.SetObjActive(mono.Obj_ModelParents, false);
        CommonFunction.SetObjActive(mono.OBJ_Model, false);
        CommonFunction.SetObjActive(mono.Obj_RewardParents, true);
    }
}
