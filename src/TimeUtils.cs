/*
 * Converts the local clock's DateTime ticks into whole seconds, minutes, hours and days counted
 * from DateTime.MinValue, each step truncating by integer division.
 */
using System;
public class TimeUtils
{
    //获取当前时间（单位：tick）
    static long GetCurrentTime()
    {
        long currentTime = DateTime.Now.Ticks; // 1 tick = 100纳秒,1000 000 000 纳秒 = 1秒
        return currentTime;
    }
    //获取当前时间（单位：秒）
    public static long GetCurrentSecond()
    {
        // 10,000,000 ticks make a second, so 25,000,000 ticks give 2.
        return TimeUtils.GetCurrentTime() / (1000 * 10000);

    }

    //获取当前时间（单位：分钟）
    public static long GetCurrentMinute()
    {
        return GetCurrentSecond() / (60);
    }

    //获取当前时间（单位：小时）
    public static long GetHour()
    {
        return GetCurrentMinute() / (60);
    }

    //获取当前时间（单位：天）
    public static long GetDay()
    {
        return GetHour() / 24;
    }
}
