/*
 * Keeps the eight-day event rows in refList, loaded from a full JSON array in Add or incrementally
 * by AddKey and AddValue. Each AddKey starts a new current row. Callers can fetch one row by id or
 * every row flagged open, in list order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class RefEventEightDayList : BaseRefDataSingleton<RefEventEightDayList>
{
    public List<RefEventEightDay> refList = new List<RefEventEightDay>();
    private RefEventEightDay tempRef = null;

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get
        {
            return "refEventEightDayList";
        }
    }

    protected override void Add(string dt)
    {
        RefEventEightDay[] activityArr = JsonConvert.DeserializeObject<RefEventEightDay[]>(dt);
        refList.AddRange(activityArr);
    }

    //公共父类方法：增加id
    protected override void AddKey(int _id)
    {
        // The row is added first and receives every following AddValue until the next AddKey.
        tempRef = new RefEventEightDay();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    //公共父类方法：增加键值对
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {

            case "RewardList":
                // The reward list stays one raw string; this class does not split it.
                tempRef.rewardList = _value.GetString();
                break;
            case "Icon":
                // Icon, Title, Descripe and Tag take the value's ToString result, while RewardList
                // uses GetString.
                tempRef.icon = _value.ToString();
                break;
            case "Title":
                tempRef.title = _value.ToString();
                break;
            case "IsOpen":
                // GetDataList drops rows where this is false.
                tempRef.isOpen = _value.GetBoolean();
                break;
            case "Descripe":
                tempRef.Descripe = _value.ToString();
                break;
            case "Tag":
                tempRef.Tag = _value.ToString();
                break;       
            default:
                break;
        }
    }

    public RefEventEightDay GetDayById(int ID)
    {
        // Searches by the row id from AddKey or the JSON, returning the first match or null.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].id == ID)
            {
                return refList[i];
            }
        }
        return null;
    }
    //获得是否开放的数据列表
    public List<RefEventEightDay> GetDataList()
    {
        List<RefEventEightDay> refeightDayList = new List<RefEventEightDay>();
        for (int i = 0; i < refList.Count; i++)
        {
            RefEventEightDay info = refList[i];
            // Null entries are skipped, so they never reach the returned list.
            if (info == null)
            {
                continue;
            }
            if (info.isOpen == false)
            {
                continue;
            }

            // Open rows keep their refList order: with id 1 closed and ids 2 and 3 open, the
            // result is 2 then 3.
            refeightDayList.Add(info);

        }
        return refeightDayList;



    }
}

public class RefEventEightDay
{
    public int id;
    public string rewardList;
    public string icon;
    public string title;
    public bool isOpen;
    public string Descripe;
    public string Tag;
}
