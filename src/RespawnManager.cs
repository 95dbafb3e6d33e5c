using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues each team's taken pieces with the turn they come back at; turns stay in the order added.
/// </summary>
public class RespawnManager : MonoBehaviour
{
    List<int> blueRespawnTurns = new List<int>();
    List<int> redRespawnTurns = new List<int>();
    public List<VeritaMenType> blueRespawnTypes = new List<VeritaMenType>();
    public List<VeritaMenType> redRespawnTypes = new List<VeritaMenType>();

    public List<int> ReturnRespawnTurnListOfTeam(Team team)
    {
        if (team == Team.BLUE)
            return blueRespawnTurns;
        return redRespawnTurns;
    }

    public void AddVeritaManToRespawnList(VeritaMenType type, int turn, Team team)
    {
        if (team == Team.BLUE)
        {
            blueRespawnTypes.Add(type);
            blueRespawnTurns.Add(turn);
        }
        else
        {
            redRespawnTypes.Add(type);
            redRespawnTurns.Add(turn);
        }
    }
}
