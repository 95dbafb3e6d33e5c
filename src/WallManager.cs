using UnityEngine;

/// <summary>
/// Each team's six walls, indexed [team, wall] with Blue 0 and Red 1, and the wall points that
/// block lines onto the high ground. Wall numbers count from 1, so wall 4 is index 3. A bulldozer
/// besieges the other team's walls as it passes; a besieged wall falls when that bulldozer moves
/// again.
/// </summary>
public class WallManager : MonoBehaviour
{
    public bool[,] wallsArray = new bool[2, 6]
    {
        { true, true, true, true, true, true },
        { true, true, true, true, true, true }
    };
    bool[,] besieged = new bool[2, 6];

    // Grid points on the fence around each high ground: colour 1 guards Blue's high ground at
    // (1, 0), (1, 1) and (0, 1), colour 0 mirrors it around Red's at (5, 6), (5, 5) and (6, 5).
    // The fence's outer corner is a gate: no point lies on the diagonal through it.
    public Vector2[][] pointBlocksHG = new Vector2[][]
    {
        new Vector2[] { new Vector2(4.5f, 6), new Vector2(4.5f, 5.5f), new Vector2(4.5f, 5), new Vector2(4, 4.5f), new Vector2(5, 4.5f), new Vector2(5.5f, 4.5f), new Vector2(6, 4.5f) },
        new Vector2[] { new Vector2(1.5f, 0), new Vector2(1.5f, 0.5f), new Vector2(1.5f, 1), new Vector2(2, 1.5f), new Vector2(1, 1.5f), new Vector2(0.5f, 1.5f), new Vector2(0, 1.5f) }
    };

    // Points guarding the corners, (0, 0) for colour 1 and (6, 6) for colour 0, from the straight
    // lines along the board's edges; the diagonal from the middle high-ground square stays open.
    public Vector2[][] pointBLocksWS = new Vector2[][]
    {
        new Vector2[] { new Vector2(5.5f, 6), new Vector2(6, 5.5f), new Vector2(5.5f, 5) },
        new Vector2[] { new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 1) }
    };

    public void SiegeWallOf(int teamIndex, int wallNumber)
    {
        besieged[teamIndex, wallNumber - 1] = true;
    }

    /// <summary>
    /// The team's besieged walls fall.
    /// </summary>
    public void DestroyWallOf(Team team)
    {
        for (int wall = 0; wall < 6; wall++)
        {
            if (besieged[(int)team, wall])
            {
                wallsArray[(int)team, wall] = false;
                besieged[(int)team, wall] = false;
            }
        }
    }

    /// <summary>
    /// Lifts the sieges that the team's bulldozer laid on the other team's walls.
    /// </summary>
    public void ResetSiegeValues(Team team)
    {
        int walledTeamID = team == Team.BLUE ? 1 : 0;
        for (int wall = 0; wall < 6; wall++)
            besieged[walledTeamID, wall] = false;
    }
}
