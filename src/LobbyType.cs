/// <summary>
/// Types of lobby define how matchmaking and listing works.
/// </summary>
/// \ingroup publicApi
public enum LobbyType : byte
{
    /// <summary>
    /// Value 1 is unused: Default is 0 and SqlLobby jumps to 2.
    /// </summary>
    Default, SqlLobby = 2, AsyncRandomLobby = 3
}
