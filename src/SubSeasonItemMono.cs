/*
 * Shows one past season's record: season name, date range, rank name and icon, and a row of stars.
 * The season id selects a season record, and the stored seasonRank selects a rank record. If
 * either lookup fails, the remaining fields keep whatever they showed before. Four star groups
 * cover ranks with 3, 4, 5 or 6 stars. The one matching the rank's starCount is shown, and its
 * first curStarCount stars are lit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SubSeasonItemMono : BaseMono
{
    /// <summary>
    /// 赛季名称
    /// </summary>
    public Text SeasonName;

    /// <summary>
    /// 排位名称
    /// </summary>
    public Text RankName;

    /// <summary>
    /// RankIcon
    /// </summary>
    public Image RankIcon;

    /// <summary>
    /// 赛季时间
    /// </summary>
    public Text RankTime;

    /// <summary>
    /// Container for the six-star layout; the stars it holds are listed in objStar6List.
    /// </summary>
    public GameObject objStar6;

    /// <summary>
    /// Star objects of the six-star group; entry i is shown when i is below the rank's
    /// curStarCount.
    /// </summary>
    public List<GameObject> objStar6List;

    public GameObject objStar5;

    public List<GameObject> objStar5List;

    public GameObject objStar4;

    public List<GameObject> objStar4List;

    public GameObject objStar3;

    public List<GameObject> objStar3List;


    /// <summary>
    /// 初始化赛季信息
    /// </summary>
    public void InitData(SeasonInfo _seasonInfo)
    {
        RefSeason refSeason = BaseRefDataSingleton<RefSeasonList>.Instance.GetRefSeasonBySeasonId(_seasonInfo.seasonId);
        if (refSeason != null)
        {
            CommonFunction.SetText(SeasonName, refSeason.SeasonName);
            // Both times go through Convert.ToDateTime, which throws on a string it cannot parse,
            // and are formatted as yyyy.MM.dd joined by "-".
            string strTime = Convert.ToDateTime(refSeason.StartTime).ToString("yyyy.MM.dd") + "-" + Convert.ToDateTime(refSeason.EndTime).ToString("yyyy.MM.dd");
            CommonFunction.SetText(RankTime, strTime);
            // The rank record comes from the rank saved with that season, not from the player's
            // current ranking.
            RefRank refRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_seasonInfo.seasonRank);
            if (refRank != null)
            {
                CommonFunction.SetText(RankName, refRank.rankName);
                CommonFunction.SetIcon(RankIcon, refRank.rankIconName);
                // Every group is hidden before the switch, so a starCount outside 3–6 shows no
                // stars at all.
                CommonFunction.SetObjActive(objStar3, false);
                CommonFunction.SetObjActive(objStar4, false);
                CommonFunction.SetObjActive(objStar5, false);
                CommonFunction.SetObjActive(objStar6, false);
                switch (refRank.starCount)
                {
                    case 3:
                        CommonFunction.SetObjActive(objStar3, true);
                        // The loop runs over the list's size, not starCount: with curStarCount 2
                        // and three entries, entries 0 and 1 show and entry 2 hides.
                        for (int i = 0; i < objStar3List.Count; i++)
                        {
                            if (i < refRank.curStarCount)
                            {
                                CommonFunction.SetObjActive(objStar3List[i], true);
                            }
                            else
                            {
                                CommonFunction.SetObjActive(objStar3List[i], false);
                            }
                        }
                        break;
                    case 4:
                        CommonFunction.SetObjActive(objStar4, true);
                        for (int i = 0; i < objStar4List.Count; i++)
                        {
                            if (i < refRank.curStarCount)
                            {
                                CommonFunction.SetObjActive(objStar4List[i], true);
                            }
                            else
                            {
                                CommonFunction.SetObjActive(objStar4List[i], false);
                            }
                        }
                        break;
                    case 5:
                        CommonFunction.SetObjActive(objStar5, true);
                        for (int i = 0; i < objStar5List.Count; i++)
                        {
                            if (i < refRank.curStarCount)
                            {
                                CommonFunction.SetObjActive(objStar5List[i], true);
                            }
                            else
                            {
                                CommonFunction.SetObjActive(objStar5List[i], false);
                            }
                        }
                        break;
                    case 6:
                        CommonFunction.SetObjActive(objStar6, true);
                        for (int i = 0; i < objStar6List.Count; i++)
                        {
                            if (i < refRank.curStarCount)
                            {
                                CommonFunction.SetObjActive(objStar6List[i], true);
                            }
                            else
                            {
                                CommonFunction.SetObjActive(objStar6List[i], false);
                            }
                        }
                        break;
                }
            }

        }
    }

    /// <summary>
    /// 隐藏 从对象池拿出
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
