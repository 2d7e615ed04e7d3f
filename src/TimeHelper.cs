/*
 * Formats a number of seconds as minutes and seconds; hours are dropped, so 3725 gives "02:05".
 */
using System;

public class TimeHelper
{
    public static string ConvertIntToTime(int _time)
    {
        TimeSpan time = TimeSpan.FromSeconds(_time);
        return time.ToString(@"mm\:ss");
    }

    public static string ConvertIntToTime(float _time)
    {
        TimeSpan time = TimeSpan.FromSeconds(_time);
        return time.ToString(@"mm\:ss");
    }
}
