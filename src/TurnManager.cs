using UnityEngine;

/// <summary>
/// Counts the turns each team has had; Blue's first turn is turn 1.
/// </summary>
public class TurnManager : MonoBehaviour
{
    public int blueTurn = 1;
    public int redTurn = 0;
}
