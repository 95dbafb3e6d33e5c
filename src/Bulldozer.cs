using UnityEngine;

public class Bulldozer : VeritaMen
{

    public GameObject deathSquare1;
    public GameObject deathSquare2;
    public int[][] movePath;
    public int currentPos;

    /**
     * A boolean that is true when this Bulldozer has been destroyed in the current turn frame.
     * This is important because Unity calls Destroy, which does not actually destroy the object immediately but at the end of the current turn frame,
     * and using TestCheck during SpecialMoveBulldozer would cause Bulldozer to crash the bulldozer to itself, which is unintended behaviour.
     */
    public bool toBeDestroyedInCurrentFrame;

    /// <summary>
    /// Coordinates are fixed per team; the red path mirrors the blue one through the board centre.
    /// Example: blue (4,6) pairs with red (2,0). Indices 0 to 11 are the only valid values of
    /// currentPos.
    /// </summary>
    public void AssignMovePathAndDeathSquares() 
    {
        /* The Bulldozer has a move pattern of only 12 squares.
           Since the position is either one or two squares away from the current position,
           it is faster to simply store the index of the movePath as an int instead of converting from vectors to ints each time.
           The move path (from blue team's perspective) is:
           
            4,  6 |  3,  6 |  2,  6 |  1,  6 |  0,  6 |  0,  5 |  0,  4 |  0,  3 |  0,  2 |  0,  1 |  1,  1 |  1,  0
           
           */
        if (team == Team.BLUE)
        {
            int[] loc0 = { 4, 6 };
            int[] loc1 = { 3, 6 };
            int[] loc2 = { 2, 6 };
            int[] loc3 = { 1, 6 };
            int[] loc4 = { 0, 6 };
            int[] loc5 = { 0, 5 };
            int[] loc6 = { 0, 4 };
            int[] loc7 = { 0, 3 };
            int[] loc8 = { 0, 2 };
            int[] loc9 = { 0, 1 };
            int[] loc10 = { 1, 1 };
            int[] loc11 = { 1, 0 };
            movePath = new int[][] { loc0, loc1, loc2, loc3, loc4, loc5, loc6, loc7, loc8, loc9, loc10, loc11 };
        } else
        {
            int[] loc0 = { 2, 0 };
            int[] loc1 = { 3, 0 };
            int[] loc2 = { 4, 0 };
            int[] loc3 = { 5, 0 };
            int[] loc4 = { 6, 0 };
            int[] loc5 = { 6, 1 };
            int[] loc6 = { 6, 2 };
            int[] loc7 = { 6, 3 };
            int[] loc8 = { 6, 4 };
            int[] loc9 = { 6, 5 };
            int[] loc10 = { 5, 5 };
            int[] loc11 = { 5, 6 };
            movePath = new int[][] { loc0, loc1, loc2, loc3, loc4, loc5, loc6, loc7, loc8, loc9, loc10, loc11 };
        }
    }

    /**
     * This function moves the Bulldozer and executes all the stuff it can do.
     * However, this function requires extensive special condition-checking, so please bear with me.
     */
    public void SpecialMoveBulldozer()
    {
        // Index of the opposing side in walls.wallsArray: 1 for a blue bulldozer, 0 for a red one.
        // It is passed on to UpdateDeathSquares so both sides use the same wall row.
        int walledTeamID = 0;
        Vector2 expectedNextPos = new Vector2(0, 0);
        int numSquaresToMoveForward = 0;

        // First, move the bulldozer forward one or two squares, depending on if there is a piece in its way.
        // Now, we will create two squares as death squares 1 two squares away from the Bulldozer that tell the opposing player
        // that the Bulldozer will be out of the grid by the end of this turn, so that the player know what pieces to protect.

        /* SPECIAL CASES TO CONSIDER FOR THE BULLDOZER
         1. Wall siege only happens when the Bulldozer moves past the wall. If the Bulldozer stops on the wall square, no siege. Example: If a Bulldozer moves 4,6->3,6, and a piece is in 2,6, it will just move 1. 
         2. A piece is destroyed when the Bulldozer is about to move on the square. When the Bulldozer moves two squares, only the first square is checked. Example: If a Bulldozer moves 4,6->2,6, only pieces in 3,6 will get destroyed.
         3. Example of siege moving: if a wall is at position 2 and Bulldozer is currently at position 0 on its move path, it will move to square immediately after 2, to position 3.
         */
        if (team == Team.BLUE)
        {
            walledTeamID = 1;
            walls.DestroyWallOf(Team.RED);
        }
        else
        {
            walledTeamID = 0;
            walls.DestroyWallOf(Team.BLUE);
        }
        // The three branches for positions 7 to 9 must run in this order of checks: the blocking
        // test decides the step count, and the siege index depends on which wall the step passes.
        // Example: from 7 with wall index 3 standing, it moves one square and sieges wall 4.
        if (currentPos < 7)
        {
            if (board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                numSquaresToMoveForward = 1;
            }
            else
            {
                numSquaresToMoveForward = 2;
            }
            // A two-square move from 6 lands on 8, so this siege is keyed to the landing index
            // rather than to a wall check. Example: 6 + 2 = 8 triggers SiegeWallOf(walledTeamID,
            // 4).
            if (currentPos + numSquaresToMoveForward == 8)
            {
                walls.SiegeWallOf(walledTeamID, 4);
            }
        }
        else if (currentPos == 7)
        {
            if (walls.wallsArray[walledTeamID, 3] || board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                numSquaresToMoveForward = 1;
                walls.SiegeWallOf(walledTeamID, 4);
            }
            else
            {
                numSquaresToMoveForward = 2;
                if (walls.wallsArray[walledTeamID, 5])
                {
                    walls.SiegeWallOf(walledTeamID, 6);
                }
            }
        }
        else if (currentPos == 8)
        {
            if (walls.wallsArray[walledTeamID, 5] || board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                numSquaresToMoveForward = 1;
                walls.SiegeWallOf(walledTeamID, 6);
            }
            else
            {
                numSquaresToMoveForward = 2;
                if (walls.wallsArray[walledTeamID, 2])
                {
                    walls.SiegeWallOf(walledTeamID, 3);
                } else if (walls.wallsArray[walledTeamID, 1])
                {
                    walls.SiegeWallOf(walledTeamID, 2);
                }
            }
        }
        else if (currentPos == 9)
        {
            if (walls.wallsArray[walledTeamID, 2] || walls.wallsArray[walledTeamID, 1] || board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                numSquaresToMoveForward = 1;
                if (walls.wallsArray[walledTeamID, 2])
                {
                    walls.SiegeWallOf(walledTeamID, 3);
                } else
                {
                    walls.SiegeWallOf(walledTeamID, 2);
                }
            }
            else
            {
                numSquaresToMoveForward = 2;
                if (walls.wallsArray[walledTeamID, 0])
                {
                    walls.SiegeWallOf(walledTeamID, 1);
                } else if (walls.wallsArray[walledTeamID, 4])
                {
                    walls.SiegeWallOf(walledTeamID, 5);
                }
            }
        }
        else if (currentPos == 10)
        {
            if (walls.wallsArray[walledTeamID, 1])
            {
                // A standing wall at index 1 holds the bulldozer in place for this turn. Zero
                // steps means expectedNextPos is its own square, which is why the crush check
                // excludes this.
                numSquaresToMoveForward = 0;
                walls.SiegeWallOf(walledTeamID, 2);
            }
            else
            {
                numSquaresToMoveForward = 1;
                if (walls.wallsArray[walledTeamID, 0])
                {
                    walls.SiegeWallOf(walledTeamID, 1);
                } else if (walls.wallsArray[walledTeamID, 4])
                {
                    walls.SiegeWallOf(walledTeamID, 5);
                }
            }
        } else if (currentPos == 11)
        {
            // At the last path index there is no square ahead. Without a standing wall at index 4,
            // the bulldozer is flagged and removed over the network, so it neither crushes nor
            // moves below.
            if (walls.wallsArray[walledTeamID, 4])
            {
                walls.SiegeWallOf(walledTeamID, 5);
            } else
            {
                toBeDestroyedInCurrentFrame = true;
                PhotonNetwork.Destroy(this.gameObject);
            }
        }

        // currentPos + numSquaresToMoveForward stays within 0..11 for every branch above. Example:
        // from 9 a two-square move lands on index 11.
        expectedNextPos = new Vector2(movePath[currentPos + numSquaresToMoveForward][0], movePath[currentPos + numSquaresToMoveForward][1]);


        // If the Bulldozer will destroy pieces, then the piece (or pieces) will be destroyed.
        if (board.veritaMenOnBoard[(int)expectedNextPos.x, (int)expectedNextPos.y] && board.veritaMenOnBoard[(int)expectedNextPos.x, (int)expectedNextPos.y] != this && !toBeDestroyedInCurrentFrame)
        {
            Debug.Log("destroying " + board.veritaMenOnBoard[(int)expectedNextPos.x, (int)expectedNextPos.y].name);
            PhotonNetwork.Destroy(board.veritaMenOnBoard[(int)expectedNextPos.x, (int)expectedNextPos.y].gameObject);
        }

        // If the Bulldozer will die in the current frame, then it will not move.
        if (!toBeDestroyedInCurrentFrame)
        {
            // Finally, the Bulldozer will move.
            board.GetComponent<AudioNetworking>().CallPRPCPlaySound("bulldozer_audio");
            StartCoroutine(MovePieceOverTime(this.gameObject, GlobalFunctions.GridToWorldCoordinates(expectedNextPos), 0.25f));
            // The old cell is cleared before the new one is written, so a zero-step move leaves
            // the bulldozer registered on its own square.
            board.veritaMenOnBoard[movePath[currentPos][0], movePath[currentPos][1]] = null;
            board.veritaMenOnBoard[movePath[currentPos + numSquaresToMoveForward][0], movePath[currentPos + numSquaresToMoveForward][1]] = this;
            currentPos += numSquaresToMoveForward;
            this.pos = expectedNextPos;

            UpdateDeathSquares(walledTeamID);
        }
    }

    /**
     * Updates the two death squares, indicating which squares will be in danger of the Bulldozer after the end of the turn.
     */
    private void UpdateDeathSquares(int walledTeamID)
    {
        // -1 is the sentinel read by PRPC_SetDeathSquares to hide a square. A coordinate left at
        // -1 is never shown.
        Vector2 expectedNextPos1 = new Vector2(-1, -1);
        Vector2 expectedNextPos2 = new Vector2(-1, -1);
        // From below 7 the next two path squares are always marked. currentPos + 2 reaches at most
        // 8, which is within the 12-entry path.
        if (currentPos < 7)
        {
            expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
            expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
        }
        else if (currentPos == 7)
        {
            if (walls.wallsArray[walledTeamID, 3] || board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                // if reaching this statement, there might be an unbroken wall in front or there might be a piece in the way
                if (walls.wallsArray[walledTeamID, 3])
                {
                    expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                }
                else
                {
                    expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                    expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
                }
            }
            else
            {
                expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
            }
        }
        else if (currentPos == 8)
        {
            if (walls.wallsArray[walledTeamID, 5] || board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                if (walls.wallsArray[walledTeamID, 5])
                {
                    expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                }
                else
                {
                    expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                    expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
                }
            }
            else
            {
                expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
            }
        }
        else if (currentPos == 9)
        {
            if (walls.wallsArray[walledTeamID, 2] || walls.wallsArray[walledTeamID, 1] || board.veritaMenOnBoard[movePath[currentPos + 1][0], movePath[currentPos + 1][1]])
            {
                if (walls.wallsArray[walledTeamID, 2] || walls.wallsArray[walledTeamID, 1])
                {
                    expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                }
                else
                {
                    expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                    expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
                }
            }
            else
            {
                expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
                expectedNextPos2 = new Vector2(movePath[currentPos + 2][0], movePath[currentPos + 2][1]);
            }
        }
        else if (currentPos == 10)
        {
            if (walls.wallsArray[walledTeamID, 2])
            {
                // no death squares to show
            }
            else
            {
                expectedNextPos1 = new Vector2(movePath[currentPos + 1][0], movePath[currentPos + 1][1]);
            }
            
        }
        

        // This is sent to all clients so every player sees the same danger squares.
        gameObject.GetComponent<PhotonView>().RPC("PRPC_SetDeathSquares", PhotonTargets.All, expectedNextPos1, expectedNextPos2);

    }
    
    /**
     * Syncs the deathsquares for all users.
     */
    [PunRPC]
    public void PRPC_SetDeathSquares(Vector2 expectedNextPos1, Vector2 expectedNextPos2)
    {
        // Only x is tested, because the sentinel always sets both coordinates to -1 together.
        if (expectedNextPos1.x != -1)
        {
            deathSquare1.SetActive(true);
            deathSquare1.transform.position = GlobalFunctions.GridToWorldCoordinates(expectedNextPos1);
        } else
        {
            deathSquare1.SetActive(false);
        }
        if (expectedNextPos2.x != -1)
        {
            deathSquare2.SetActive(true);
            deathSquare2.transform.position = GlobalFunctions.GridToWorldCoordinates(expectedNextPos2);
        }
        else
        {
            deathSquare2.SetActive(false);
        }
    }
}
