/// <summary>
/// Enumerates the encryption modes available in Photon authentication.
/// </summary>
public enum EncryptionMode : int
{
    /// <summary>
    /// This is the default encryption mode.
    /// </summary>
    PayloadEncryption,

    /// <summary>
    /// Datagram encryption.
    /// </summary>
    DatagramEncryption = 10
}

/// <summary>
/// Defined Keys for Encryption Data Dictionaries
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>
    /// Byte keys into encryption data dictionaries. Each key must stay distinct.
    /// </summary>
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}
