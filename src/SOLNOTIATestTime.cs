/*
 * Formats elapsed milliseconds with two decimals and literal "ns", for example 12.3456 as
 * "12.35ns".
 */
using System.Diagnostics;

public class SOLNOTIATestTime
{
    public static string Result(object idThread, Stopwatch stopWatch)
    {
        return stopWatch.Elapsed.TotalMilliseconds.ToString("0.00ns");
    }
}
