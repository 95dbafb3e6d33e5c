using UnityEngine;

public class Superpawn : VeritaMen
{
    /// <summary>
    /// A superpawn may step to any empty square in its 3x3 neighbourhood. It can capture only on
    /// one diagonal, which depends on its team.
    /// </summary>
    public override bool[,] PossibleMoves()
    {
        ResetLegalMovesArray();

        int curPosX = (int)pos.x;
        int curPosY = (int)pos.y;
        
        //Blue team
        if(team == Team.BLUE)
        {
            //Surroundings top layer (red team), center, and bottom layer (blue team)
            for (int i = curPosX - 1; i <= curPosX + 1; i++)
            {
                // The piece's own square is occupied by itself, so it is always marked false here.
                for (int j = curPosY - 1; j <= curPosY + 1; j++)
                {
                    //Stay on board
                    if (IsSquareOnBoard(i, j))
                    {
                        //If piece exists, you can't move there
                        if (board.veritaMenOnBoard[i, j])
                        {
                            legalMovesArray[i, j] = false;
                        } else
                        {
                            //Otherwise, you can.
                            legalMovesArray[i, j] = true;
                        }
                    }
                }
            }

            //Take opposing piece at upper diagonal
            if (IsSquareOnBoard(curPosX - 1, curPosY - 1) && board.veritaMenOnBoard[curPosX - 1, curPosY - 1])
            {
                //But don't take friendly piece
                if (board.veritaMenOnBoard[curPosX - 1, curPosY - 1].team == this.team)
                {
                    legalMovesArray[curPosX - 1, curPosY - 1] = false;
                } else
                {
                    legalMovesArray[curPosX - 1, curPosY - 1] = true;
                }
            }
        }
        else
        {
            for (int i = curPosX - 1; i <= curPosX + 1; i++)
            {
                for (int j = curPosY - 1; j <= curPosY + 1; j++)
                {
                    //Stay on board
                    if (IsSquareOnBoard(i, j))
                    {
                        //If piece exists, you can't move there
                        if (board.veritaMenOnBoard[i, j])
                        {
                            legalMovesArray[i, j] = false;
                        } else
                        {
                            //Otherwise, you can.
                            legalMovesArray[i, j] = true;
                        }
                    }
                }
            }

            //Take opposing piece at lower diagonal
            if(IsSquareOnBoard(curPosX + 1, curPosY + 1) && board.veritaMenOnBoard[curPosX + 1, curPosY + 1])
            {
                //But don't take friendly piece
                if (board.veritaMenOnBoard[curPosX + 1, curPosY + 1].team == this.team)
                {
                    legalMovesArray[curPosX + 1, curPosY + 1] = false;
                }
                else
                {
                    legalMovesArray[curPosX + 1, curPosY + 1] = true;
                }
            }
        }
        MovesNeverLegal();
        return legalMovesArray;
    }
}
