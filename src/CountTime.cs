/*
 * Holds one process-wide stopwatch for the scan's elapsed time and formats it as hours, minutes
 * and seconds.
 */
using System;
using System.Diagnostics;


public class CountTime
{
    static Stopwatch watch = new Stopwatch();
    private static TimeSpan timeSpan;
    public static void Start()
    {
        watch.Start();
    }
    public static void Stop()
    {
        watch.Stop();
    }
    public static void Reset()
    {
        watch.Reset();
    }
    public static string GetTime
    {
        get
        {
            timeSpan = watch.Elapsed;
            // Hours is the hour component, not total hours, so 25 h 3 min shows as "01:03:xx"; the
            // setter ignores its value.
            return timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");
                
        }
        set { ;}
    }
}
