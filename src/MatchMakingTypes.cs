/// <summary>
/// Controls the way join, rejoin and matchmaking or creation requests are sent to the server.
/// </summary>
public enum JoinMode : byte
{
    /// <summary>
    /// Default Join Mode: join a room by name - fail if missing.
    /// </summary>
    Default,

    /// <summary>
    /// Join a room, or create if missing.
    /// </summary>
    CreateIfNotExists,

    /// <summary>
    /// Join a room, or rejoin if available.
    /// </summary>
    JoinOrRejoin,

    /// <summary>
    /// Only (re)join a room, fail otherwise.
    /// </summary>
    RejoinOnly,
}

/// <summary>
/// Internal, so it is visible only inside this assembly. Unlike the byte enums here, it uses the
/// default int storage.
/// </summary>
internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}


/// <summary>
/// Options for how a random room is picked in matchmaking.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>Default Fill the oldest room first.</summary>
    FillRoom,

    /// <summary>
    /// Byte values run in order: FillRoom 0, SerialMatching 1, RandomMatching 2.
    /// </summary>
    SerialMatching,

    RandomMatching,
}

/// <summary>
/// Options for the authentication mode.
/// </summary>
public enum AuthModeOption
{
    Auth,

    AuthOnce,

    AuthOnceWss,
}
