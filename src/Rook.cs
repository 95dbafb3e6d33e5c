using UnityEngine;

public class Rook : VeritaMen
{
    /// <summary>
    /// The rook uses the same ray rules as the queen's four straight directions. A ray stops at the
    /// first occupied square and includes it only when the piece is an enemy.
    /// </summary>
    public override bool[,] PossibleMoves()
    {
        ResetLegalMovesArray();

        int curPosX = (int)pos.x;
        int curPosY = (int)pos.y;

        //Right
        int i;
        for (i = 1; IsSquareOnBoard(curPosX + i, curPosY); i++)
        {

            // If nothing is on the square, you can move there.
            if (!board.veritaMenOnBoard[curPosX + i, curPosY])
            {
                legalMovesArray[curPosX + i, curPosY] = true;
            }

            // If something is there...
            else
            {
                // If friendly piece, you can't.
                if (board.veritaMenOnBoard[curPosX + i, curPosY].team == this.team)
                {
                    legalMovesArray[curPosX + i, curPosY] = false;
                }

                // If not, you can take it.
                else
                {
                    legalMovesArray[curPosX + i, curPosY] = true;
                }
                break;
            }
        }

        //Left
        for (i = 1; IsSquareOnBoard(curPosX - i, curPosY); i++)
        {

            // If nothing is on the square, you can move there.
            if (!board.veritaMenOnBoard[curPosX - i, curPosY])
            {
                legalMovesArray[curPosX - i, curPosY] = true;
            }

            // If something is there...
            else
            {
                // If friendly piece, you can't.
                if (board.veritaMenOnBoard[curPosX - i, curPosY].team == this.team)
                {
                    legalMovesArray[curPosX - i, curPosY] = false;
                }

                // If not, you can take it.
                else
                {
                    legalMovesArray[curPosX - i, curPosY] = true;
                }
                break;
            }
        }

        //Up
        for (i = 1; IsSquareOnBoard(curPosX, curPosY + i); i++)
        {

            // If nothing is on the square, you can move there.
            if (!board.veritaMenOnBoard[curPosX, curPosY + i])
            {
                legalMovesArray[curPosX, curPosY + i] = true;
            }

            // If something is there...
            else
            {
                // If friendly piece, you can't.
                if (board.veritaMenOnBoard[curPosX, curPosY + i].team == this.team)
                {
                    legalMovesArray[curPosX, curPosY + i] = false;
                }

                // If not, you can take it.
                else
                {
                    legalMovesArray[curPosX, curPosY + i] = true;
                }
                break;
            }



        }

        //Down
        for (i = 1; IsSquareOnBoard(curPosX, curPosY - i); i++)
        {
            // If nothing is on the square, you can move there.
            if (!board.veritaMenOnBoard[curPosX, curPosY - i])
            {
                legalMovesArray[curPosX, curPosY - i] = true;
            }

            // If something is there...
            else
            {
                // If friendly piece, you can't.
                if (board.veritaMenOnBoard[curPosX, curPosY - i].team == this.team)
                {
                    legalMovesArray[curPosX, curPosY - i] = false;
                }

                // If not, you can take it.
                else
                {
                    legalMovesArray[curPosX, curPosY - i] = true;
                }
                break;
            }
        }
        // This runs after all rays, so its restrictions win over any square a ray marked legal.
        MovesNeverLegal();

        return legalMovesArray;
    }
}
