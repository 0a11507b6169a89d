/*
 * Shows a popup with the name, description and icon of one reward or one rank entry. Both
 * SetInfoAndOpen overloads open the window first, hide every name label and icon holder, and then
 * turn back on only the ones that fit the input. For a RewardInfo, itemType picks which of four
 * name labels and which of eight icon holders appear. It also picks whether itemId is looked up in
 * the item, hero, skill or expression table. Clicking the popup itself or its background closes
 * it.
 */
using UnityEngine;

public class WndItemDetail : BaseWndSingleton<WndItemDetail, WndItemDetailMono>
{
	public WndItemDetail()
    {}

    #region Base Method

    /// <summary>
    /// 窗口初始化
    /// </summary>
    /// <param name="_wnd"></param>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(
            mono.gameObject,
            (GameObject obj) => { 
                OnClose();
            }
        );
        CommonFunction.SetButtonClick(
            mono.objBgClose,
            (GameObject obj) => { 
                OnClose(); 
            }
        );
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
    }

    /// <summary>
    /// 窗口关闭执行方法
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion Base Method

    #region Init Method

    public void SetInfoAndOpen(RewardInfo _info)
    {
        OnOpen();
        // refItem is filled from RefItemList only when it is missing, and the result is stored on
        // _info. If the lookup fails, refItem stays null and the name and description fall back to
        // empty strings.
        if (_info.refItem == null)
        {
            _info.refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_info.itemId);
        }

        // Every label and icon holder is switched off first because the popup is reused. Without
        // this, an icon from the previous item would stay visible beside the new one.
        CommonFunction.SetObjActive(mono.txtItemName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtHeroName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, false);

        // All four name labels get the same text, and only the one the switch enables is seen.
        // Case 10 later overwrites txtItemName with the name from its own lookup.
        string itemName = _info.refItem != null ? _info.refItem.itemName : string.Empty;
        CommonFunction.SetText(mono.txtItemName, itemName);
        CommonFunction.SetText(mono.txtHeroName, itemName);
        CommonFunction.SetText(mono.txtSkillName, itemName);
        CommonFunction.SetText(mono.txtSkinName, itemName);
        CommonFunction.SetText(
            mono.Txt_Des,
            _info.refItem != null ? _info.refItem.itemDescribe : string.Empty
            );

        CommonFunction.SetObjActive(mono.imgSkin.gameObject, false);
        CommonFunction.SetObjActive(mono.imgFace.gameObject, false);
        CommonFunction.SetObjActive(mono.imgCoin.gameObject, false);
        CommonFunction.SetObjActive(mono.imgOtherItem.gameObject, false);
        CommonFunction.SetObjActive(mono.objPanelHero, false);
        CommonFunction.SetObjActive(mono.objPanelSkill, false);
        CommonFunction.SetObjActive(mono.objPanelPieceHero, false);
        CommonFunction.SetObjActive(mono.objPanelPieceSkill, false);

        // itemType selects the layout: 0, 1, 2 and 11 use the coin image, 3 the hero panel, 4 the
        // skill panel and 5 the face image. Types 6 and 7 use the hero and skill piece panels, 9
        // the skin image and 10 the other-item image. Any other value, such as 8, leaves all
        // labels and icons hidden and shows only the description.
        switch (_info.itemType)
        {
            case 0:
            case 1:
            case 2:
            case 11:
                {
                    // The item is looked up again by itemId even when refItem was already set. A
                    // missing entry leaves the icon hidden but still shows the name label, and
                    // every case below follows the same rule.
                    RefItem ri = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(
                        _info.itemId
                        );
                    if (ri != null)
                    {
                        CommonFunction.SetObjActive(mono.imgCoin.gameObject, true);

                        CommonFunction.SetIcon(
                            mono.imgCoin,
                            ri.itemIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtItemName.gameObject, true);
                }
                break;
            case 3:
                {
                    // For type 3, itemId is used as a hero id, not an item id.
                    RefHero _ri = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(
                        _info.itemId
                        );
                    if (_ri != null)
                    {
                        CommonFunction.SetObjActive(mono.objPanelHero, true);

                        CommonFunction.SetIcon(
                            mono.imgHero,
                            _ri.heroIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtHeroName.gameObject, true);
                }
                break;
            case 4:
                {
                    // For type 4, itemId is used as a skill id.
                    RefSkill _ri = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(
                        _info.itemId
                        );
                    if (_ri != null)
                    {
                        CommonFunction.SetObjActive(mono.objPanelSkill, true);

                        CommonFunction.SetIcon(
                            mono.imgSkill,
                            _ri.skillIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                }
                break;
            case 5:
                {
                    // For type 5, itemId is used as an expression id, while the name still goes in
                    // txtItemName.
                    RefExpression _ri = BaseRefDataSingleton<RefExpressionList>.Instance.GetExpressionByExpressionId(
                        _info.itemId
                        );
                    if (_ri != null)
                    {
                        CommonFunction.SetObjActive(mono.imgFace.gameObject, true);

                        CommonFunction.SetIcon(
                            mono.imgFace,
                            _ri.expressionIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtItemName.gameObject, true);
                }
                break;
            case 6:
                {
                    // Type 6 takes its icon from the item table but shows the hero name label.
                    RefItem ri = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(
                        _info.itemId
                        );
                    if (ri != null)
                    {
                        CommonFunction.SetObjActive(mono.objPanelPieceHero, true);

                        CommonFunction.SetIcon(
                            mono.imgPieceHero,
                            ri.itemIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtHeroName.gameObject, true);
                }
                break;
            case 7:
                {
                    // Type 7 takes its icon from the item table but shows the skill name label.
                    RefItem ri = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(
                        _info.itemId
                        );
                    if (ri != null)
                    {
                        CommonFunction.SetObjActive(mono.objPanelPieceSkill, true);

                        CommonFunction.SetIcon(
                            mono.imgPieceSkill,
                            ri.itemIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtSkillName.gameObject, true);
                }
                break;
            case 10:
                {
                    RefItem ri = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(
                        _info.itemId
                        );
                    if (ri != null)
                    {
                        CommonFunction.SetObjActive(mono.imgOtherItem.gameObject, true);

                        CommonFunction.SetIcon(
                            mono.imgOtherItem,
                            ri.itemIcon
                            );

                        // Only type 10 rewrites the name from this lookup. If the caller set
                        // _info.refItem to a different entry, this name replaces the one written
                        // above.
                        CommonFunction.SetText(mono.txtItemName, ri.itemName);
                    }

                    CommonFunction.SetObjActive(mono.txtItemName.gameObject, true);
                }
                break;
            case 9:
                {
                    // For type 9, itemId is used as a hero id, and the hero's skinIcon is shown
                    // under the skin name label.
                    RefHero _ri = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(
                        _info.itemId
                        );
                    if (_ri != null)
                    {
                        CommonFunction.SetObjActive(mono.imgSkin.gameObject, true);

                        CommonFunction.SetIcon(
                            mono.imgSkin,
                            _ri.skinIcon
                            );
                    }

                    CommonFunction.SetObjActive(mono.txtSkinName.gameObject, true);
                }
                break;
        }
    }

    public void SetInfoAndOpen(RefRank _refRank)
    {
        // Opens first; only the item-name label and description are set, and every other name
        // label and icon panel is hidden.
        OnOpen();

        CommonFunction.SetObjActive(mono.txtItemName.gameObject, true);
        CommonFunction.SetObjActive(mono.txtHeroName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(mono.txtSkinName.gameObject, false);
        CommonFunction.SetObjActive(mono.imgSkin.gameObject, false);
        CommonFunction.SetObjActive(mono.imgFace.gameObject, false);
        CommonFunction.SetObjActive(mono.imgCoin.gameObject, false);
        CommonFunction.SetObjActive(mono.imgOtherItem.gameObject, false);
        CommonFunction.SetObjActive(mono.objPanelHero, false);
        CommonFunction.SetObjActive(mono.objPanelSkill, false);
        CommonFunction.SetObjActive(mono.objPanelPieceHero, false);
        CommonFunction.SetObjActive(mono.objPanelPieceSkill, false);

        // rankName and rankDes fill the item-name label and the description; no icon is set for a
        // rank.
        CommonFunction.SetText(mono.txtItemName, _refRank.rankName);
        CommonFunction.SetText(
            mono.Txt_Des,
            _refRank.rankDes
        );
    }

    #endregion Init Method
}
