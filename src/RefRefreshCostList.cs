/*
 * Holds the refresh cost table and turns a refresh count into its NormalTradeRefreshCost value.
 * Rows are filled either by AddKey followed by AddValue through tempRef, or from a JSON array in
 * Add. GetNormalTradeRefreshCost then scans them for the row whose Times equals the count asked.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefRefreshCostList : BaseRefDataSingleton<RefRefreshCostList>
{
    private RefRefreshCost tempRef;

    public List<RefRefreshCost> refList = new List<RefRefreshCost>();

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get { return "refRefreshCostList"; }
    }

    protected override void Add(string dt)
    {
        RefRefreshCost[] nowRef = JsonConvert.DeserializeObject<RefRefreshCost[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddKey(int _id)
    {
        tempRef = new RefRefreshCost();
        refList.Add(tempRef);
        tempRef.Id = _id;
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "Times":
                tempRef.Times = _value.GetInt();
                break;
            case "NormalTradeRefreshCost":
                tempRef.NormalTradeRefreshCost = _value.GetInt();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 根据次数取得刷新一次需要的水晶
    /// </summary>
    /// <param name="_times"></param>
    /// <returns></returns>
    public int GetNormalTradeRefreshCost(int _times)
    {
        // The first row whose Times equals _times wins. If no row has, say, Times 6, asking for 6
        // returns -1, so callers must read -1 as "no price" rather than as a cost.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].Times == _times)
            {
                return refList[i].NormalTradeRefreshCost;
            }
        }

        return -1;
    }
}

public class RefRefreshCost
{
    public int Id;
    //次数

    public int Times;
    //刷新一次费用（平民交易）

    public int NormalTradeRefreshCost;
}
