/// <summary>
/// This "position" in the server network is used as target server of a connection.
/// </summary>
public enum ServerConnection
{
    /// <summary>
    /// Implicit values: MasterServer 0, GameServer 1, NameServer 2.
    /// </summary>
    MasterServer,
    GameServer,
    NameServer
}

public enum ConnectionState
{
    /// <summary>No connection, not trying to connect, nothing.</summary>
    Disconnected,

    Connecting,

    Connected,

    Disconnecting,

    InitializingApplication,
}
