/*
 * Holds one item stack: an id, the item id with its RefItem looked up from the reference table, a
 * count and an update time. It is filled by one of three constructors or refreshed from JSON.
 */
using UnityEngine;

public class ItemInfo 
{

	public int id;
	public int itemId;
	public RefItem refItem;
	public int count;
	public int updateTime;

	public ItemInfo(int _id, int _itemId, int _itemCount, int _updateTime)
	{
		id = _id;
		itemId = _itemId;
		refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_itemId);
		count = _itemCount;
		updateTime = _updateTime;
	
	}
	//商品用
	public ItemInfo(RefItem _refItem, int _count)
	{
		// Only the given RefItem and count are set, so id, itemId and updateTime stay 0.
		refItem = _refItem;
		count = _count;
		
	}
	//试样用
	public ItemInfo(int _itemId, int _itemCount)
	{
		// id and updateTime stay 0 here.
		itemId = _itemId;
		refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_itemId);
		count = _itemCount;

	}
	/// <summary>
	/// id is kept, and only the item, count and time are replaced.
	/// </summary>
	public void ResetInfo(JsonValue _json)
	{
		itemId = _json.Get("ItemId").GetInt();
		refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(itemId);
		count = _json.Get("ItemCount").GetInt();
		updateTime = _json.Get("ItemGetTime").GetInt();
	}
}
