/*
 * Tick-driven scheduler. Each OnInvokeRepeating call adds 0.1 to curTime and runs every item whose
 * nextTime has been reached, so delays are in curTime units. Items carry a type id; unregistering
 * by id removes all items with it. Auto-assigned common ids start at 26.
 */
using UnityEngine;
using System.Collections.Generic;

public class MgrTimeDelegate : BaseMgrSingleton<MgrTimeDelegate> {

    private double curTime;
    private List<TimeDelegateItem> list = new List<TimeDelegateItem>();
    private int commonTimeType = 25;


    public void InitLogout()
    {
        curTime = 0;
        list.Clear();
        commonTimeType = 25;
    }



    public void OnInvokeRepeating()
    {
        // A float 0.1 is added to a double, so curTime carries float rounding.
        curTime += 0.1f;
        // Scanning from the end keeps removals from shifting items not yet visited.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            TimeDelegateItem info = list[i];
            if (info.nextTime <= curTime)
            {
                info.delegateMethod();
                if (info.isRepeat)
                {
                    // The next run is scheduled from the current time, not from the old nextTime.
                    info.nextTime = curTime + info.delayTime;
                    if (i > list.Count)
                        i = list.Count;
                }
                else
                {
                    list.Remove(info);
                    info = null;

                    // After a removal, the scan restarts from the end of the list.
                    i = list.Count - 1;
                }
            }
        }
    }
    public void OnReginTimeDelegate(TimeDelegateType _type, TimeDelegateItem.DelegateMethod _delegateMethod, double _delayTime, bool _isRepeat = false)
    {
        TimeDelegateItem item = new TimeDelegateItem();
        item.delayTime = _delayTime;
        item.nextTime = curTime + _delayTime;
        item.isRepeat = _isRepeat;
        item.delegateMethod = _delegateMethod;
        item.delegateType = (int)_type;
        list.Add(item);
    }
    public int OnReginCommonTimeDelegate(TimeDelegateItem.DelegateMethod _delegateMethod, double _delayTime, bool _isRepeat = false, int _timeType = 0)
    {
        TimeDelegateItem item = new TimeDelegateItem();
        item.delayTime = _delayTime;
        item.nextTime = curTime + _delayTime;
        item.isRepeat = _isRepeat;
        item.delegateMethod = _delegateMethod;

        int id = _timeType;
        // Passing 0 allocates the next id, for example 26 after InitLogout. An explicit id above
        // the counter raises it, so later auto ids start past it.
        if (_timeType == 0)
            id = ++commonTimeType;
        else if (_timeType > commonTimeType)
            commonTimeType = _timeType;
        item.delegateType = id;
        list.Add(item);
        return id;
    }

    public void OnUnReginTimeDelegate(int _type)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            TimeDelegateItem info = list[i];
            // Removes every item with that type, not just the first.
            if (info.delegateType == _type)
            {
                list.Remove(info); info = null;
            }
        }
    }

}
