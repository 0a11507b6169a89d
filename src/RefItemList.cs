/*
 * Loads the item table into refList and answers lookups by item id, by compound id and by
 * ItemType. Rows arrive either as a JSON array through Add, or row by row: AddKey appends an empty
 * RefItem, and the AddValue calls after it fill that row through tempRef. Every query is a linear
 * scan over refList in load order, which LoadSuccess leaves unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using IO.Operations;

public class RefItemList : BaseRefDataSingleton<RefItemList>
{

    //在加载的时候依次读取的时候字段的值
    private RefItem tempRef;
    private static Dictionary<string, int> _hash;

    //保存列表数据
    public List<RefItem> refList = new List<RefItem>();

    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    /// <summary>
    /// 读取资源的路径
    /// </summary>
    protected override string AssetPath
    {
        get
        {
            return "refItemsList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        // Appends every deserialized RefItem to refList without checking for ids that are already
        // present.
        RefItem[] _data = JsonConvert.DeserializeObject<RefItem[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // Appends the new row first and records _id in id. AddValue then writes into this same
        // object, so it must follow an AddKey.
        tempRef = new RefItem();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    /// <summary>
    /// 添加value属性 , 并设置相应的值
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_value"></param>
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "ItemId":
                tempRef.itemId = _value.GetInt();
                break;
            case "ItemType":
                // Case-insensitive Enum.Parse; a name that matches no ItemType member throws.
                tempRef.itemType = (ItemType)Enum.Parse(typeof(ItemType), _value.GetString(), true);
                break;
            case "ItemName":
                tempRef.itemName = _value.GetString();
                break;
            case "ItemIcon":
                tempRef.itemIcon = _value.GetString();
                break;
            case "ItemDescribe":
                tempRef.itemDescribe = _value.GetString();
                break;
            case "ItemCompoundId":
                tempRef.itemCompoundId = _value.GetInt();
                break;
            case "ItemExchangePrice":
                tempRef.itemExchangePrice = _value.GetInt();
                break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {

    }

    /// <summary> 获取道具信息 </summary>
    /// <returns></returns>
    public RefItem GetRefItemByID(int _id)
    {
        // Returns the first row whose itemId matches, or null when none does.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].itemId == _id)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary> 获取固定道具（通过合成id） </summary>
    /// <returns></returns>
    public int GetItemIdByCompoundId(int _skillId)
    {
        // Matches the argument against itemCompoundId and returns that row's itemId. -1 means no
        // match, so callers must test for it before using the result as an id.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].itemCompoundId == _skillId)
            {
                return refList[i].itemId;
            }
        }
        return -1;
    }

    /// <summary> 获取道具 </summary>
    /// <returns></returns>
    public List<RefItem> GetItemListByType(ItemType type)
    {
        // Builds a new list on each call, holding the rows of that type in load order; no match
        // yields an empty list, never null.
        List<RefItem> list = new List<RefItem>();
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].itemType == type)
            {
                list.Add(refList[i]);
            }
        }
        return list;
    }
}

/// <summary>
/// id holds the row key from AddKey, while itemId holds the ItemId column used by the lookups.
/// </summary>
[Serializable]
public class RefItem
{
    /// <summary>
    /// 唯一标示
    /// </summary>
    public int id;

    /// <summary>
    /// item Id
    /// </summary>
    public int itemId;

    /// <summary>
    /// itemType
    /// </summary>
    public ItemType itemType;

    /// <summary>
    /// itemName
    /// </summary>
    public string itemName;

    /// <summary>
    /// item图标
    /// </summary>
    public string itemIcon;

    /// <summary>
    /// item描述
    /// </summary>
    public string itemDescribe;

    /// <summary>
    /// item合成ID
    /// </summary>
    public int itemCompoundId;

    /// <summary>
    /// item兑换价格
    /// </summary>
    public int itemExchangePrice;
}
