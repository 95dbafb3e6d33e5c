using System;
using UnityEngine;

/// <summary>
/// Lookups shared by the board, the pieces and the abilities. Ability IDs start at 1 in AbilityType
/// order; state IDs start at 1 in VeritaManState order.
/// </summary>
public static class GlobalFunctions
{
    // Turns an ability waits after use, in AbilityType order.
    static readonly int[] abilityCooldowns = { 3, 4, 4, 5, 5, 4 };
    // Turns a taken piece waits to respawn, in VeritaMenType order.
    static readonly int[] veritaManTypeCooldowns = { 5, 3, 3, 2, 4 };

    public static int ResolveAbilityToID(AbilityType ability)
    {
        return (int)ability + 1;
    }

    public static AbilityType ResolveIDToAbility(int id)
    {
        return (AbilityType)(id - 1);
    }

    public static int GetCooldownOfAbility(AbilityType ability)
    {
        return abilityCooldowns[(int)ability];
    }

    public static int GetCooldownOfVeritaMantype(VeritaMenType type)
    {
        return veritaManTypeCooldowns[(int)type];
    }

    /// <summary>
    /// Squares are one unit wide and the board is centred on the world's origin, so (3, 3) is at
    /// (0, 0, 0).
    /// </summary>
    public static Vector3 GridToWorldCoordinates(Vector2 square)
    {
        return new Vector3(square.x - 3, square.y - 3, 0);
    }

    public static VeritaMenType? ResolveStringToVeritaManType(string typeName)
    {
        VeritaMenType type;
        if (Enum.TryParse(typeName, out type) && Enum.IsDefined(typeof(VeritaMenType), type))
            return type;
        return null;
    }

    public static int ResolveVeritaManStateToID(VeritaManState state)
    {
        return (int)state + 1;
    }

    public static VeritaManState? ResovleIDToVeritaManState(int id)
    {
        if (Enum.IsDefined(typeof(VeritaManState), id - 1))
            return (VeritaManState)(id - 1);
        return null;
    }
}
