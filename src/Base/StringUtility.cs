namespace Base
{
    /// <summary>
    /// String helpers that treat a missing part as empty.
    /// </summary>
    public static class StringUtility
    {
        public static string SafeConcat(string first, string second)
        {
            return string.Concat(first ?? string.Empty, second ?? string.Empty);
        }
    }
}
