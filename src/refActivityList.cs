/*
 * Keeps activity rows in refList, filled either by deserializing a whole JSON array in Add or one
 * row at a time. In the row-by-row path, AddKey creates and appends a row and makes it current.
 * AddValue calls then write named fields into that current row until the next AddKey.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class RefActivityList : BaseRefDataSingleton<RefActivityList>
{
    public List<RefActivity> refList = new List<RefActivity>();
    private RefActivity tempRef = null;

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get
        {
            return "refActivityList";
        }
    }

    protected override void Add(string dt)
    {
        RefActivity[] activityArr = JsonConvert.DeserializeObject<RefActivity[]>(dt);
        refList.AddRange(activityArr);
    }

    //公共父类方法：增加id
    protected override void AddKey(int _id)
    {
        // The row is appended before any field is set, so it stays in refList even if no AddValue
        // follows. Its id comes from the key, not from the values.
        tempRef = new RefActivity();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    //公共父类方法：增加键值对
    protected override void AddValue(string _name, JsonValue _value)
    {
        // Needs an earlier AddKey: while tempRef is null, any recognised name throws
        // NullReferenceException. Unrecognised names fall to default and are ignored.
        switch (_name)
        {
            case "ActivityName":
                tempRef.ActivityName = _value.GetString();
                break;
            case "ActivityIcon":
                tempRef.ActivityIcon = _value.GetString();
                break;
            case "ActivityContent":
                tempRef.ActivityContent = _value.GetString();
                break;
            case "StartTime":
                // All four time fields are read as plain ints, and no relation between them is
                // checked here.
                tempRef.StartTime = _value.GetInt();
                break;
            case "StartShowTime":
                tempRef.StartShowTime = _value.GetInt();
                break;
            case "EndTime":
                tempRef.EndTime = _value.GetInt();
                break;
            case "EndShowTime":
                tempRef.EndShowTime = _value.GetInt();
                break;
            default:
                break;
        }
    }

    //公共父类方法：加载成功回调
    protected override void LoadSuccess()
    {

    }

}



public class RefActivity
{
    public int id;
    public string ActivityName;
    public string ActivityIcon;
    public string ActivityContent;
    public int StartTime;
    public int EndTime;
    public int StartShowTime;
    public int EndShowTime;
}
