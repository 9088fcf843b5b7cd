/// <summary>
/// Holds the string ids of three characters as shared read-only values.
/// </summary>
public static class CharactersConstants
{
    public static readonly string CYCLOPASS = "cyclopass";
    public static readonly string NARBOROK = "narborok";
    public static readonly string KRYZELIF = "kryzelyf";
}
