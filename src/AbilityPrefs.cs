using UnityEngine;

/// <summary>
/// A player's picks: one hidden ability and two normal ones, all different.
/// </summary>
public class AbilityPrefs : MonoBehaviour
{
    public AbilityType hiddenPicked;
    public AbilityType[] normalPicked = new AbilityType[2];
}
