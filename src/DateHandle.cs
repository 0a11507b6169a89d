using System;
using UnityEngine;

/// <summary>
/// Works in DateTime ticks: 1 tick = 100 ns, so 10 ticks = 1 µs, 10,000 = 1 ms and 10,000,000 = 1
/// s.
/// </summary>
public static class DateHandle
{
    public static long TimeStamp1970 = -1;

    static DateHandle()
    {
        TimeStamp1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).Ticks;
    }

    /// <summary>
    /// 获取自1970年1月1日的时间戳
    /// </summary>
    public static int GetIntTimeStamp1970()
    {
        InitTimeStamp1970();
        // Uses local time, unlike the UTC methods below. Ticks since 1970 far exceed int
        // range, so the value is given in seconds.
        long curSubTicks = DateTime.Now.Ticks - TimeStamp1970;
        return System.Convert.ToInt32(Ticks2Second(curSubTicks));
    }

    /// <summary>
    /// 获取自1970年1月1日的唯一时间戳
    /// </summary>
    /// <returns></returns>
    public static long GetLongTimeStamp1970()
    {
        InitTimeStamp1970();
        return DateTime.UtcNow.Ticks - TimeStamp1970;
    }


    /// <summary>
    /// 获取自公元1970年历经的秒数
    /// </summary>
    /// <returns>The time stamp1970 sec.</returns>
    /// <param name="offsetTicks">Offset ticks.</param>
    public static long GetTimeStamp1970Sec(long offsetTicks)
    {
        InitTimeStamp1970();
        // offsetTicks is taken away in addition to the epoch, so passing 0 gives plain Unix time
        // in seconds.
        long curSubTicks = DateTime.UtcNow.Ticks - offsetTicks - TimeStamp1970;
        return Ticks2Second(curSubTicks);
    }

    /// <summary>
    /// 获取自公元1970年历经的毫秒数
    /// </summary>
    /// <returns>The time stamp1970 ms.</returns>
    /// <param name="offsetTicks">Offset ticks.</param>
    public static long GetTimeStamp1970Ms(long offsetTicks)
    {
        InitTimeStamp1970();
        long curSubTicks = DateTime.UtcNow.Ticks - offsetTicks - TimeStamp1970;
        return Ticks2Ms(curSubTicks);
    }

    /// <summary>
    /// 获取自公元1970年历经的微秒数
    /// </summary>
    /// <returns>The time stamp1970 usec.</returns>
    /// <param name="offsetTicks">Offset ticks.</param>
    public static long GetTimeStamp1970Usec(long offsetTicks)
    {
        long curSubTicks = DateTime.UtcNow.Ticks - offsetTicks - TimeStamp1970;
        return Ticks2Usec(curSubTicks);
    }


    /// <summary>
    /// 以offsetTicks为起点，获取经历的秒数
    /// </summary>
    public static long GetTimeStampSec(long offsetTicks)
    {
        long curSubTicks = DateTime.UtcNow.Ticks - offsetTicks;
        return Ticks2Second(curSubTicks);
    }

    /// <summary>
    /// 以offsetTicks为起点，获取经历的毫秒数
    /// </summary>
    public static long GetTimeStampMs(long offsetTicks)
    {
        // With offsetTicks set to DateTime.UtcNow.Ticks taken earlier, this gives the elapsed
        // time; for example 25,000,000 ticks gives 2500 ms.
        long curSubTicks = DateTime.UtcNow.Ticks - offsetTicks;
        return Ticks2Ms(curSubTicks);
    }

    /// <summary>
    /// 以offsetTicks为起点，获取经历的微秒数
    /// </summary>
    public static long GetTimeStampUsec(long offsetTicks)
    {
        long curSubTicks =DateTime.UtcNow.Ticks - offsetTicks;
        return Ticks2Usec(curSubTicks);
    }

    public static long Ticks2Usec(long ticks)
    {
        return ticks / 10;
    }

    public static long Ticks2Ms(long ticks)
    {
        return ticks / 10000;
    }

    public static long Ticks2Second(long ticks)
    {
        return ticks / 10000000;
    }

    private static void InitTimeStamp1970()
    {
        if (TimeStamp1970 < 0)
        {
            TimeStamp1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).Ticks;
        }
    }

}
