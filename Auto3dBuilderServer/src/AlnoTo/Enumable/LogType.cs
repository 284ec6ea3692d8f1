/*
 * Log severity levels with explicit integer values; note Info is 3, above Error.
 */
namespace AlnoTo.Enumable
{
    public enum LogType
    {
        Debug = 0,
        Warn = 1,
        Error = 2,
        Info = 3
    }
}
