/*
 * Loads the recharge table into refList of RefRecharge rows. Rows come either from AddKey, which
 * opens a row that later AddValue calls fill through tempRef, or from a JSON array passed to Add.
 * Nothing here looks rows up; callers read the public refList directly, and InitLogout empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


public class RefReChargeList : BaseRefDataSingleton<RefReChargeList>
{
    private RefRecharge tempRef;

    public List<RefRecharge> refList = new List<RefRecharge>();

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get { return "refReChargeList"; }
    }

    protected override void Add(string dt)
    {
        RefRecharge[] nowRef = JsonConvert.DeserializeObject<RefRecharge[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddKey(int _id)
    {
        tempRef = new RefRecharge();
        // The row is added to refList at once and completed in place by the AddValue calls that
        // follow, so AddKey must precede them.
        refList.Add(tempRef);
        tempRef.Id = _id;
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        // Keys must match the column names exactly; any other key is ignored and leaves the field
        // at 0 or null.
        switch (_name)
        {
            case "RechargeId":
                tempRef.RechargeId = _value.GetInt();
                break;
            case "RechargeRmb":
                tempRef.RechargeRmb = _value.GetInt();
                break;
            case "RechargeName":
                tempRef.RechargeName = _value.GetString();
                break;
            case "RechargeFirstExtraCrystal":
                tempRef.RechargeFirstExtraCrystal = _value.GetInt();
                break;
            case "RechargeExtraCrystal":
                tempRef.RechargeExtraCrystal = _value.GetInt();
                break;
            case "RechargeFirstDes":
                tempRef.RechargeFirstDes = _value.GetString();
                break;
            case "RechargeDes":
                tempRef.RechargeDes = _value.GetString();
                break;
            default:
                break;
        }
    }

    protected override void LoadSuccess()
    {
    }
}

public class RefRecharge
{
    /// <summary>
    /// Set from the AddKey argument, apart from RechargeId, which has its own column.
    /// </summary>
    public int Id;

    public int RechargeId;
    //充值金额

    public int RechargeRmb;
    //充值名称

    public string RechargeName;
    //首次额外送水晶
    public int RechargeFirstExtraCrystal;

    //额外送水晶
    public int RechargeExtraCrystal;
    //首次优惠描述

    public string RechargeFirstDes;
    //优惠描述

    public string RechargeDes;
}
