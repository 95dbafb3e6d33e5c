/// <summary>
/// Three logging detail levels, from errors only up to full output.
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}
