/*
 * Renders one level-reward card. SetData compares the card's level with the player's role level to
 * light or dim it, parses the first entry of the level's reward list, looks that reward up in
 * reference data, and fills either the item panel or the hero panel plus the optional tip labels.
 * Init wires the buttons: reward and tip clicks go to OnClickGet, which claims through
 * MgrRewardLvl using the RefLevel last passed to SetData, and the turn button flips the card
 * between two Animator states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WndEventLevelRewardItNewMono : MonoBehaviour
{
	public GameObject objLightBlue;

	public Text txtLvlName;
		

	public GameObject objItemReward;
	public Text txtItemName;
	public GameObject objItemPanelSkill;
	public Image imgItemSkill;
	public Text txtSkillName;
	public GameObject objItemPanelPiece;
	public Image imgItemPiece;
	public Text txtItemPiece;
	public GameObject objCurrency;
	public Image imgCurrency;
	public Text txtCurrency;

	public Image imgFace;
	public Image imgType;

	public GameObject objItemMask;


	public GameObject objHeroReward;
	public GameObject objHeroMask;
	public Text txtHeroName;
	public Text txtSkinName;
	public Image imgHeroIcon;

	public GameObject maskImgHero;

	public GameObject objTxtNextReward;

	//Tips
	public GameObject objPanelTip;
	public GameObject objItemTip;
	public Text txtTipItemName;
	public Text txtTipHeroName;
	public Text txtTipSkillName;
	public Text txtTipSkinName;
	public Text txtTipItemDesc;
	public GameObject objTipBtnTurn;
	/// <summary>
	/// False while the front face shows; OnClickTurn flips it on each press to pick the next
	/// animation.
	/// </summary>
	bool _tipTurn=false;
	/// <summary>
	/// Set by SetData and read by OnClickGet, so clicks act on whichever level the card last
	/// displayed.
	/// </summary>
	RefLevel _curInfo;
	/// <summary>
	/// Each button is cleared with RemoveAllListeners before AddListener, so calling Init again on
	/// the same card leaves one handler per button instead of stacking them; every handler plays
	/// the button sound first.
	/// </summary>
	public void Init(GameObject go)
	{
		objItemReward.GetComponent<Button>().onClick.RemoveAllListeners();
		objItemReward.GetComponent<Button>().onClick.AddListener(() =>
			{
				MgrMusic.Instance.SoundPlayShot(AudioIndex.Button,1.0f);
				OnClickGet(objItemReward);
			});

		objHeroReward.GetComponent<Button>().onClick.RemoveAllListeners();
		objHeroReward.GetComponent<Button>().onClick.AddListener(() =>
			{
				MgrMusic.Instance.SoundPlayShot(AudioIndex.Button,1.0f);
				OnClickGet(objHeroReward);
			});

		// The tip and turn buttons are optional references, so their handlers are wired only when
		// set; the tip button claims the same way as the front reward buttons.
		if (null != objItemTip && !this.objItemTip.Equals(null))
		{
			objItemTip.GetComponent<Button>().onClick.RemoveAllListeners();
			objItemTip.GetComponent<Button>().onClick.AddListener(() =>
				{
					MgrMusic.Instance.SoundPlayShot(AudioIndex.Button,1.0f);
					OnClickGet(objItemTip);
				});
		}

		if (null != objTipBtnTurn && !this.objTipBtnTurn.Equals(null))
		{
			objTipBtnTurn.GetComponent<Button>().onClick.RemoveAllListeners();
			objTipBtnTurn.GetComponent<Button>().onClick.AddListener(() =>
				{
					MgrMusic.Instance.SoundPlayShot(AudioIndex.Button,1.0f);
					OnClickTurn(objTipBtnTurn);
				});
		}
	}

	/// <summary>
	/// Starts by hiding the highlight, both reward panels, the next-reward text and the turn
	/// button, so a reused card keeps nothing from the level it showed before.
	/// </summary>
	public void SetData(RefLevel _info)
	{
		_curInfo = _info;
		CommonFunction.SetObjActive(objLightBlue,false);


		CommonFunction.SetObjActive(objItemReward,false);
		CommonFunction.SetObjActive(objHeroReward,false);
		CommonFunction.SetObjActive(objTxtNextReward,false);
		CommonFunction.SetObjActive(objTipBtnTurn,false);

		CommonFunction.SetObjActive(txtSkillName.gameObject,false);
		CommonFunction.SetObjActive(txtItemName.gameObject,true);

		// Reached levels (role level at or above Lvl) are lit; unreached ones get the turn button,
		// and only the level exactly one above the role level also shows the next-reward text.
		// With role level 5: level 5 is lit, level 6 is dim with the text, level 7 is dim without
		// it.
		if(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel>= _info.Lvl)
		{
			//光亮
			CommonFunction.SetObjActive(objLightBlue,true);
		}
		else
		{
			//灰暗
			if (_info.Lvl == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel + 1)
			{
				CommonFunction.SetObjActive(objTxtNextReward, true);
			}
			CommonFunction.SetObjActive(objTipBtnTurn,true);
		}

		CommonFunction.SetText(txtLvlName,_info.Lvl.ToString());

		//type:itemid:itemnum;...
		if(string.IsNullOrEmpty(_info.RewardList))
			return;
		// Only the first ';' entry is shown. For "3:1001:50;..." the type is 3, the id 1001 and
		// the count 50. An entry with fewer than three fields, or a field that is not an integer,
		// throws instead of being skipped.
		string[] _rewardlists = _info.RewardList.Split(';');

		// A leading ';' leaves the card with only its level text and every reward panel hidden.
		if(string.IsNullOrEmpty(_rewardlists[0]))
			return;
		string[] _rewards = _rewardlists[0].Split(':');
		int _itemtype = int.Parse(_rewards[0]);
		int _itemId = int.Parse(_rewards[1]);
		int _itemNum = int.Parse(_rewards[2]);

		// All tip name labels are hidden here; each branch below re-shows the one that fits the
		// reward, and only for levels above 1.
		if (null != txtTipItemName)
			CommonFunction.SetObjActive(txtTipItemName.gameObject,false);

		if (null != txtTipHeroName)
			CommonFunction.SetObjActive(txtTipHeroName.gameObject,false);

		if (null != txtTipSkillName)
			CommonFunction.SetObjActive(txtTipSkillName.gameObject,false);

		if (null != txtTipSkinName)
			CommonFunction.SetObjActive(txtTipSkinName.gameObject,false);

		// Item-like types fill objItemReward, HERO and SKIN fill objHeroReward, and any other type
		// leaves both panels hidden.
		switch((IO.Operations.RewardType)_itemtype)
		{
		case IO.Operations.RewardType.CRYSTAL:
		case IO.Operations.RewardType.DIAMONDS:
		case IO.Operations.RewardType.GOLD:
		case IO.Operations.RewardType.EXPLREWARD:
		case IO.Operations.RewardType.SCROLL:
		case IO.Operations.RewardType.PIECE:
		case IO.Operations.RewardType.SUMMONSCROLL:
		case IO.Operations.RewardType.SKINPICES:
		case IO.Operations.RewardType.ITEM:
		case IO.Operations.RewardType.MATERIAL:
                CommonFunction.SetObjActive (objItemReward, true);
				CommonFunction.SetObjActive (objItemPanelSkill, false);
				CommonFunction.SetObjActive (objItemPanelPiece, false);
				CommonFunction.SetObjActive (objCurrency, false);

				// The face image is shown again only by the SCROLL branch. A non-empty RewardTag
				// is used as the imgType icon; an empty one hides that image.
				CommonFunction.SetObjActive (imgFace.gameObject, false);
				if(!string.IsNullOrEmpty(_info.RewardTag))
				{
					CommonFunction.SetIcon (imgType, _info.RewardTag);
				}
				else
				{
					CommonFunction.SetObjActive (imgType.gameObject, false);
				}
                // Picks the sub-panel: currency panel with count for CRYSTAL, DIAMONDS, GOLD, ITEM
                // and MATERIAL; skill panel for EXPLREWARD; face image for SCROLL; piece panel
                // with count for PIECE, SKINPICES and SUMMONSCROLL. A null lookup leaves the item
                // card visible with every sub-panel hidden and the name label unchanged.
                switch ((IO.Operations.RewardType)_itemtype)
                {
					case IO.Operations.RewardType.CRYSTAL:
					case IO.Operations.RewardType.DIAMONDS:
					case IO.Operations.RewardType.GOLD:
					case IO.Operations.RewardType.ITEM:
					case IO.Operations.RewardType.MATERIAL:
                        RefItem _highitemInfo = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_itemId);
						if (null != _highitemInfo)
						{
                            CommonFunction.SetObjActive(objCurrency, true);
							CommonFunction.SetIcon(imgCurrency, _highitemInfo.itemIcon);
							CommonFunction.SetText(txtCurrency, _itemNum.ToString());
							CommonFunction.SetText(txtItemName, _highitemInfo.itemName);

							// Tip text is written only above level 1; at level 1 the tip labels
							// stay hidden and txtTipItemDesc is not written. The same rule holds
							// in every branch below.
							if (_info.Lvl > 1)
							{
								CommonFunction.SetText(txtTipItemName, _highitemInfo.itemName);
								if (null != txtTipItemName)
									CommonFunction.SetObjActive(txtTipItemName.gameObject,true);

								CommonFunction.SetText(txtTipItemDesc, _highitemInfo.itemDescribe);
							}
						}
						break;
				case IO.Operations.RewardType.EXPLREWARD:
						RefSkill _highskillInfo = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_itemId);
						if (null != _highskillInfo)
						{
                            CommonFunction.SetObjActive(objItemPanelSkill, true);
							CommonFunction.SetIcon(imgItemSkill, _highskillInfo.skillIcon);

							CommonFunction.SetObjActive(txtSkillName.gameObject,true);
							CommonFunction.SetObjActive(txtItemName.gameObject,false);
							CommonFunction.SetText(txtSkillName, _highskillInfo.skillName);

							if (_info.Lvl > 1)
							{
								CommonFunction.SetText(txtTipSkillName, _highskillInfo.skillName);

								if (null != txtTipSkillName)
									CommonFunction.SetObjActive(txtTipSkillName.gameObject,true);

								CommonFunction.SetText(txtTipItemDesc, _highskillInfo.skillDescribe);
							}
						}
						break;
				case IO.Operations.RewardType.SCROLL:
						RefExpression _highexprInfo = BaseRefDataSingleton<RefExpressionList>.Instance.GetExpressionByExpressionId(_itemId);
						if (null != _highexprInfo)
						{
	                        CommonFunction.SetObjActive(imgFace.gameObject, true);
							CommonFunction.SetIcon(imgFace, _highexprInfo.expressionIcon);
							CommonFunction.SetText(txtItemName, _highexprInfo.expressionName);

							if (_info.Lvl > 1)
							{
								CommonFunction.SetText(txtTipItemName, _highexprInfo.expressionName);
								if (null != txtTipItemName)
									CommonFunction.SetObjActive(txtTipItemName.gameObject,true);

								CommonFunction.SetText(txtTipItemDesc, _highexprInfo.expressionDescribe);
							}
						}
						break;
				case IO.Operations.RewardType.PIECE:
				case IO.Operations.RewardType.SKINPICES:
				case IO.Operations.RewardType.SUMMONSCROLL:
                        RefItem _highpieceInfo = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_itemId);
						if (null != _highpieceInfo)
						{
                            CommonFunction.SetObjActive(objItemPanelPiece, true);
							CommonFunction.SetIcon(imgItemPiece, _highpieceInfo.itemIcon);
							CommonFunction.SetText(txtItemPiece, _itemNum.ToString());
							CommonFunction.SetText(txtItemName, _highpieceInfo.itemName);

							if ((IO.Operations.RewardType)_itemtype == IO.Operations.RewardType.SKINPICES)
							{
								CommonFunction.SetObjActive(txtSkillName.gameObject,true);
								CommonFunction.SetObjActive(txtItemName.gameObject,false);
								CommonFunction.SetText(txtSkillName, _highpieceInfo.itemName);
							}

							if (_info.Lvl > 1)
							{
								// Tip label by type: PIECE uses the hero-name label, SKINPICES the
								// skill-name label, SUMMONSCROLL the item-name label.
								if ((IO.Operations.RewardType)_itemtype == IO.Operations.RewardType.PIECE)
								{
									CommonFunction.SetText(txtTipHeroName, _highpieceInfo.itemName);
									if (null != txtTipHeroName)
										CommonFunction.SetObjActive(txtTipHeroName.gameObject,true);
								}
								else if ((IO.Operations.RewardType)_itemtype == IO.Operations.RewardType.SKINPICES)
								{
									CommonFunction.SetText(txtTipSkillName, _highpieceInfo.itemName);
									if (null != txtTipSkillName)
										CommonFunction.SetObjActive(txtTipSkillName.gameObject,true);
								}
								else
								{
									CommonFunction.SetText(txtTipItemName, _highpieceInfo.itemName);
									if (null != txtTipItemName)
										CommonFunction.SetObjActive(txtTipItemName.gameObject,true);
								}
								CommonFunction.SetText(txtTipItemDesc, _highpieceInfo.itemDescribe);
							}
						}
						break;
                }

			// The claimed mask is set both ways so a reused card clears it, and it applies whether
			// or not the lookup above found a record.
			if (BaseMgrSingleton<MgrRewardLvl>.Instance.RewardLvlInfoIsGet(_info.Lvl))
			{
				CommonFunction.SetObjActive(objItemMask, true);
			}
			else
			{
				CommonFunction.SetObjActive(objItemMask, false);
			}
			break;
		case IO.Operations.RewardType.HERO:
		case IO.Operations.RewardType.SKIN:
				// HERO and SKIN both read the hero table, and what is shown depends on the
				// record's heroType, not on the reward type. A missing record leaves the hero
				// panel hidden.
				RefHero _heroinfo = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(_itemId);
				if (null != _heroinfo)
				{
					CommonFunction.SetObjActive(objHeroReward, true);
					if (BaseMgrSingleton<MgrRewardLvl>.Instance.RewardLvlInfoIsGet(_info.Lvl))
					{
						CommonFunction.SetObjActive(objHeroMask, true);
						CommonFunction.SetObjActive(maskImgHero, true);
					}
					else
					{
						CommonFunction.SetObjActive(objHeroMask, false);
						CommonFunction.SetObjActive(maskImgHero, false);
					}
					// Both labels get the same name, but only one is shown: txtSkinName for
					// heroType SKIN, txtHeroName for any other type.
					CommonFunction.SetText(txtHeroName, _heroinfo.heroName);
					CommonFunction.SetText(txtSkinName, _heroinfo.heroName);

					CommonFunction.SetObjActive(txtHeroName.gameObject,false);
					CommonFunction.SetObjActive(txtSkinName.gameObject,false);

					if((IO.Operations.HeroType)_heroinfo.heroType == IO.Operations.HeroType.SKIN)
					{	
						CommonFunction.SetObjActive(txtSkinName.gameObject,true);
					}
					else
					{
						CommonFunction.SetObjActive(txtHeroName.gameObject,true);
					}

					if (_info.Lvl > 1)
					{
						// Tip label by heroType: NORMAL uses the hero label, SKIN the skin label,
						// any other type the item label.
						if ((IO.Operations.HeroType)_heroinfo.heroType == IO.Operations.HeroType.NORMAL)
						{
							CommonFunction.SetText(txtTipHeroName, _heroinfo.heroName);
							if (null != txtTipHeroName)
								CommonFunction.SetObjActive(txtTipHeroName.gameObject,true);
						}
						else if ((IO.Operations.HeroType)_heroinfo.heroType == IO.Operations.HeroType.SKIN)
						{
							CommonFunction.SetText(txtTipSkinName, _heroinfo.heroName);
							if (null != txtTipSkinName)
								CommonFunction.SetObjActive(txtTipSkinName.gameObject,true);
						}
						else
						{
							CommonFunction.SetText(txtTipItemName, _heroinfo.heroName);
							if (null != txtTipItemName)
								CommonFunction.SetObjActive(txtTipItemName.gameObject,true);
						}
						CommonFunction.SetText(txtTipItemDesc, _heroinfo.heroDescribe);
					}

					// SKIN heroes use skinIcon and all others heroIcon; maskImgHero gets the same
					// sprite so the claimed overlay matches the card.
					if ((IO.Operations.HeroType)_heroinfo.heroType == IO.Operations.HeroType.NORMAL)
					{
						CommonFunction.SetIcon(imgHeroIcon, _heroinfo.heroIcon);
						CommonFunction.SetIcon(maskImgHero.GetComponent<Image>(), _heroinfo.heroIcon);
					}
					else if ((IO.Operations.HeroType)_heroinfo.heroType == IO.Operations.HeroType.SKIN)
					{
						CommonFunction.SetIcon(imgHeroIcon, _heroinfo.skinIcon);
						CommonFunction.SetIcon(maskImgHero.GetComponent<Image>(), _heroinfo.skinIcon);
					}
					else
					{
						CommonFunction.SetIcon(imgHeroIcon, _heroinfo.heroIcon);
						CommonFunction.SetIcon(maskImgHero.GetComponent<Image>(), _heroinfo.heroIcon);
					}
				}
			break;
		default:break;
		}
	}



	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns at once for a level above the role level and does nothing for one MgrRewardLvl
	/// already reports as claimed; otherwise it sends ReqMyRewardLvlByLvl. With role level 5, a
	/// click on level 6 is ignored. The card's look is not updated here.
	/// </summary>
	void OnClickGet(GameObject go)
	{
		if(_curInfo.Lvl>BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel)
		{
			return;
		}
		if (!BaseMgrSingleton<MgrRewardLvl>.Instance.RewardLvlInfoIsGet(_curInfo.Lvl))
		{
			BaseMgrSingleton<MgrRewardLvl>.Instance.ReqMyRewardLvlByLvl(_curInfo.Lvl);
		}
	}

	/// <summary>
	/// Plays "turnback" and "turnfront" in turn on this GameObject's Animator, which must be
	/// present; _tipTurn remembers which was played last.
	/// </summary>
	void OnClickTurn(GameObject go)
	{
		if (!_tipTurn)
		{
			_tipTurn = true;

			gameObject.GetComponent<Animator>().Play("turnback");
		}
		else
		{
			_tipTurn = false;

			gameObject.GetComponent<Animator>().Play("turnfront");
		}
	}

}
