/*
 * A global registry that maps each broadcast type to one handler delegate. The first registration
 * wins: a second one for the same type is ignored until that type is unregistered. Sending looks
 * up the type and calls its handler with the argument array; types with no handler are dropped
 * without any error.
 */
using UnityEngine;
using System.Collections.Generic;
public class BroadCastItem
{
    public BroadCastType type;

    public DelegateMethod delegateMethod;
    public delegate void DelegateMethod(params object[] _obj);
}
public class MgrBroadCast
{
    public static Dictionary<BroadCastType, BroadCastItem> broadCastItemList = new Dictionary<BroadCastType, BroadCastItem>();
    public static void ReginBroadCast(BroadCastType _type, BroadCastItem.DelegateMethod _delegateMethod)
    {
        if (!broadCastItemList.ContainsKey(_type))
        {
            BroadCastItem item = new BroadCastItem();
            item.type = _type;
            item.delegateMethod = _delegateMethod;
            broadCastItemList.Add(_type, item);
        }
    }


    public static void UnReginBroadCast(BroadCastType _type)
    {
        if (broadCastItemList.ContainsKey(_type))
        {
            broadCastItemList[_type] = null;
            broadCastItemList.Remove(_type);
        }
    }


    public static void SendBroadCast(BroadCastType _type, params object[] _obj)
    {
        if (broadCastItemList.ContainsKey(_type))
        {
            // The handler receives all arguments as one object array.
            broadCastItemList[_type].delegateMethod(_obj);
        }
    }


}
