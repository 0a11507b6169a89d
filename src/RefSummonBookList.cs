/*
 * Holds the summon book table as a singleton list, loaded from "refSummonBook". Add appends a
 * whole JSON array, while AddKey and then AddValue build one row at a time through the shared
 * tempRef. InitLogout clears both the list and the row in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;

public class RefSummonBookList : BaseRefDataSingleton<RefSummonBookList>
{
    /// <summary>
    /// Row being built; AddValue writes into whatever the last AddKey created.
    /// </summary>
    private RefSummonBook tempRef = null;
    public List<RefSummonBook> refList = new List<RefSummonBook>() { };

    /// <summary>
    /// Resets the table so that the next load does not stack on top of old rows.
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }
    protected override string AssetPath
    {
        get
        {
            return "refSummonBook";
        }
    }
    /// <summary>
    /// Appends the deserialized rows to any rows already present.
    /// </summary>
    protected override void Add(string dt)
    {
        RefSummonBook[] dtList = JsonConvert.DeserializeObject<RefSummonBook[]>(dt);
        refList.AddRange(dtList);
    }

    /// <summary>
    /// id comes only from the key here; AddValue has no "Id" case, so nothing overwrites it.
    /// </summary>
    protected override void AddKey(int _id)
    {
        tempRef = new RefSummonBook();
        refList.Add(tempRef);
        tempRef.id = _id;

    }

    /// <summary>
    /// Names without a case are ignored, and fields that never arrive keep their defaults.
    /// </summary>
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "BookId": tempRef.bookId = _value.GetInt(); break;
            case "BookName": tempRef.bookName = _value.GetString(); break;
            case "BookIcon": tempRef.bookIcon = _value.GetString(); break;
            case "BookDesc": tempRef.bookDesc = _value.GetString(); break;
            case "BookBuyType": tempRef.bookBuyType = _value.GetInt(); break;
            case "BookBuyValue": tempRef.bookBuyValue = _value.GetInt(); break;
            case "BookIsBuy": tempRef.bookIsBuy = _value.GetInt(); break;
            case "BookReward": tempRef.bookReward = _value.GetString(); break;
            case "BookDrop": tempRef.bookDrop = _value.GetString(); break;
            // Splits on ';' and appends each piece as it is. For example, "a;b" adds two entries,
            // and a trailing ';' adds an empty last entry. A repeated field adds to the list
            // rather than replacing it.
            case "CostWay": tempRef.costWay.AddRange(_value.GetString().Split(';')); break;
        }
    }

    protected override void LoadSuccess() { }
}

/// <summary>
/// One summon book row. costWay is created with the object so that AddValue can call AddRange on it
/// at once.
/// </summary>
[System.Serializable]
public class RefSummonBook
{
    public int id;                    // 活动书编号
    public int bookId;                    // 活动书编号
    public string bookName;              // 活动书名字
    public string bookIcon;             // 活动书Icon
    public string bookDesc;              // 活动书描述
    public int bookBuyType;            // 购买类型
    public int bookBuyValue;            // 购买值
    public int bookIsBuy;                      // 是否购买
    public string bookReward;          // 奖励预览
    public string bookDrop;                //额外宝箱掉落
    public List<string> costWay = new List<string>();  // prices "itemId:count", ";"-separated in "CostWay"
}
