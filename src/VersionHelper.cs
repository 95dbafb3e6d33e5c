/// <summary>
/// Holds a constant version string as a single shared value.
/// </summary>
public static class VersionHelper
{
    public const string VERSIONNUMBER = "2";
}
