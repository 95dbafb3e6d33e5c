using UnityEngine;

/// <summary>
/// A shield object tagged "fortify_shield" over a team's fortified square.
/// </summary>
public class FortifyShield : MonoBehaviour
{
    public Team shieldOfTeam;
}
