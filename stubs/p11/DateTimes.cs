// Stands in for the p11 library: the date helpers the program calls.
namespace p11.DateTimes;

public static class DateTimeExtensions
{
    /// <summary>Seconds since 1970-01-01 UTC.</summary>
    public static long ToUnixTime(this DateTime value) => new DateTimeOffset(value).ToUnixTimeSeconds();
}
