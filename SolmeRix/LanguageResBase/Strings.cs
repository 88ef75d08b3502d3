namespace SolmeRix.LanguageResBase
{
    /// <summary>
    /// Names of the CSV delimiters shown to the user, worded as in SeparatorsDef.
    /// </summary>
    internal static class Strings
    {
        internal static string String1 => "Tablulator";

        internal static string String2 => "Przecinek";

        internal static string String3 => "Średnik";
    }
}
