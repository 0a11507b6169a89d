/*
 * Holds one MgrTimeDelegate entry: its delay, next run time, repeat flag, type id and callback.
 */
using UnityEngine;

public class TimeDelegateItem {

    public delegate void DelegateMethod();

    public double delayTime;
    public double nextTime;
    public bool isRepeat;

    public int CommonDelayIndex;
    public int delegateType;
    public DelegateMethod delegateMethod;


}
