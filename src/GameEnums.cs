/// <summary>
/// Shared game enums: the two teams, ability kinds, audio channels and a match's lifecycle states.
/// </summary>
public enum Team
{
    BLUE,
    RED
}

public enum AbilityType
{
    ROOKBISHOPSWAP,
    CANONDEFENDER,
    FORTIFY,
    DOUBLEMOVE,
    SACRIFICE,
    STONEPIECES
}

public enum AudioLayer
{
    BACKGROUND,
    GENERAL,
    INDICATIONS,
    ABILITIES
}

public enum GameState
{
    NOTSTARTED,
    PLAY,
    RECONNECTING,
    PAUSED,
    WON,
    LOST
}
