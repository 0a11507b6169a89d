/*
 * Controls the battle result window through its WndBattleResult2Mono. OnInit wires the back and
 * share clicks and hold handlers for the two buff buttons. OnOpen hides Root and starts
 * WaitForShow, which waits until the Photon listener is connected and then another 0.5 seconds
 * before calling SetData. SetData fills in the local player's result and sends it to
 * MgrBattleResult. SetRankReward is called separately with the reward amounts and fills in the
 * level bar and the gold and exp figures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WndBattleResult2 : BaseWndSingleton<WndBattleResult2, WndBattleResult2Mono>
{
    #region 初始化相关
    public WndBattleResult2() { }

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.BackBtn, BackBtnClick);
        CommonFunction.SetButtonClick(mono.ShareBtn, ShareBtnClick);

        // The buff buttons act on press and hold: onDown shows the matching panel and onUp hides
        // it again.
        EventTriggerListener.Get(mono.GoldBuffBtn).onDown = OnGoldBuffPressDown;
        EventTriggerListener.Get(mono.ExpBuffBtn).onDown = OnExpBuffPressDown;
        EventTriggerListener.Get(mono.GoldBuffBtn).onUp = OnGoldBuffPressUp;
        EventTriggerListener.Get(mono.ExpBuffBtn).onUp = OnExpBuffPressUp;
    }

    #endregion

    public override void OnOpen()
    {
        base.OnOpen();
        // Root stays hidden until SetData runs, so the window shows no stale values while it
        // waits.
        mono.Root.SetActive(false);
        mono.StartCoroutine(WaitForShow());
    }

    IEnumerator WaitForShow()
    {
        // Polls every 0.1 seconds with no timeout. The coroutine lives on mono, so it stops if
        // that object is disabled or destroyed.
        while(!MyIOPhotonListener.instance.Connected)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Adds a fixed 0.5 second pause after connecting before the data is read.
        yield return new WaitForSeconds(0.5f);
        SetData();
    }

    public void SetData()
    {
        mono.Root.SetActive(true);
        // 获得玩家买的金币加成时间，Buff等级，战绩
        CommonFunction.SetBuffTimeTxt(mono.GoldBuffBtn, mono.Txt_GoldBuffTime, BaseMgrSingleton<MgrLogin>.Instance.GetRemainGoldBuffTime());
        CommonFunction.SetBuffTimeTxt(mono.ExpBuffBtn, mono.Txt_ExpBuffTime, BaseMgrSingleton<MgrLogin>.Instance.GetRemainExpBuffTime());
        // Finds the local player by matching UserInfo.Id to PlayerID, and stops at the first
        // match.
        PlayerPrivateData playerPrivateData = null;
        List<PlayerPrivateData> playerDatas = RoomDataManager.instance.GetAllPlayerData();
        for (int i = 0; i < playerDatas.Count; i++)
        {
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id == playerDatas[i].PlayerID)
            {
                playerPrivateData = playerDatas[i];
                break;
            }
        }
        // If no player matches, Root is shown but no fields are filled and no result request is
        // sent.
        if (playerPrivateData != null)
        {
            BattleResultInfo battleResultInfo = new BattleResultInfo(playerPrivateData.Rank, playerPrivateData);
            CommonFunction.SetIcon(mono.Img_Icon, battleResultInfo.heroIcon);
            CommonFunction.SetText(mono.Txt_Name, battleResultInfo.roleName);

            CommonFunction.SetText(mono.RankCount, battleResultInfo.battleRank.ToString());
            CommonFunction.SetText(mono.BigRankCount, battleResultInfo.battleRank.ToString());

            CommonFunction.SetText(mono.KillCount, battleResultInfo.battleKillNum.ToString());
            // Passes the built result and the player's player_5015_Value on to the battle result
            // manager.
            BaseMgrSingleton<MgrBattleResult>.Instance.ReqWarlockBattleAddResult(battleResultInfo, playerPrivateData.player_5015_Value);
        }
    }

    /// <summary>
    /// Needs the current level to have a row in RefLevelList, because its LvlExp is read without a
    /// null check.
    /// </summary>
    public void SetRankReward(int rewardGold, int otherAddGold, int exp, int buffExp)
    {
        CommonFunction.SetText(mono.Txt_Lvl, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel.ToString());

        int curLvlExp = BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel).LvlExp;
        RefLevel refLv = BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel + 1);
        // When the next level has no row, this large value keeps the bar close to empty and the
        // remaining exp text very large.
        int lvNextExp = 999999999;
        if (refLv != null)
        {
            lvNextExp = BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel + 1).LvlExp;
        }
        // The fill is the progress within the current level. For example, thresholds of 100 and
        // 300 with Exp 250 give (250-100)/(300-100) = 0.75, and the texts show 150 and 200.
        mono.Img_Exp.fillAmount = ((BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Exp - curLvlExp) * 1f) / (lvNextExp - curLvlExp);
        CommonFunction.SetText(mono.CurExp, (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Exp - curLvlExp).ToString());
        CommonFunction.SetText(mono.NextExp, (lvNextExp - curLvlExp).ToString());
        // The exp text shows the base exp plus the buff exp; the line items below show each part
        // on its own.
        CommonFunction.SetText(mono.ExpNum, (exp+ buffExp).ToString());

        // The gold total is the rank gold plus the other added gold.
        CommonFunction.SetText(mono.GoldCount, (rewardGold + otherAddGold).ToString());
        CommonFunction.SetText(mono.RankGoldCount, rewardGold.ToString());
        CommonFunction.SetText(mono.BuffGoldCount, otherAddGold.ToString());
        CommonFunction.SetText(mono.RankExpCount, exp.ToString());
        CommonFunction.SetText(mono.BuffExpCount, buffExp.ToString());
    }

    #region 按钮回掉
    /// <summary>
    /// The back button just closes the window.
    /// </summary>
    private void BackBtnClick(GameObject go)
    {
        OnClose();
    }
    private void ShareBtnClick(GameObject go)
    {
    }
    private void OnGoldBuffPressDown(GameObject go)
    {
        mono.Panel_Gold.SetActive(true);
        // On press, the time text is recomputed from UserInfo.GoldBuffTime through GetBuffTime.
        mono.Txt_GoldBuffTime.text = CommonFunction.GetBuffTime(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldBuffTime);
    }
    private void OnExpBuffPressDown(GameObject go)
    {
        mono.Panel_Exp.SetActive(true);
        // Same as the gold hold, but uses ExpBuffTime.
        mono.Txt_ExpBuffTime.text = CommonFunction.GetBuffTime(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ExpBuffTime);
    }
    private void OnGoldBuffPressUp(GameObject go)
    {
        mono.Panel_Gold.SetActive(false);
    }
    private void OnExpBuffPressUp(GameObject go)
    {
        mono.Panel_Exp.SetActive(false);
    }
    #endregion
}
