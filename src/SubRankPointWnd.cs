/*
 * Fills one row of the match history list from a FightRecordInfo: the localized fight type name,
 * the kills, deaths and assists, the placing and the formatted fight time. Show and Hide only
 * defer to the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubRankPointWnd : BaseSubWndItem<SubRankPointMono>
{
    #region Init
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
    }
    #endregion

    /// <summary>
    /// 显示面板
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    #region Public Method
    public void SetData(FightRecordInfo _info)
    {
        CommonFunction.SetText(mono.Txt_Name, BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage(_info.FightType.ToString()));
        // For example, 7 kills, 2 deaths and 4 assists show as "7/2/4".
        CommonFunction.SetText(mono.Txt_Increase, string.Format("{0}/{1}/{2}", _info.KillCount, _info.DeathCount, _info.AssistCount));
        CommonFunction.SetText(mono.Txt_Number, _info.FightRanking.ToString());
        CommonFunction.SetText(mono.Txt_Time, CommonFunction.GetDateTime(_info.FightTime, true));
    }
    #endregion
}
