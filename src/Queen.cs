using UnityEngine;

public class Queen : VeritaMen
{
    /// <summary>
    /// Each ray walks outward until it leaves the board or meets a piece. An enemy square is
    /// included and ends the ray; a friendly square is excluded and also ends it. MovesNeverLegal
    /// runs last, so it overrides anything a ray set.
    /// </summary>
    public override bool[,] PossibleMoves()
    {
        ResetLegalMovesArray();

        // pos is stored as a Vector2, and the cast truncates, so grid positions are assumed to be
        // whole numbers.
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


        //Upper left, lower right. Curly braces because for loops syntax demands one to repeat and declare i outside the loop.
        {
            int j;
            // j takes only the values -1 and 1, covering both directions of each diagonal in two
            // passes. Example: j = -1 with i = 2 checks (x-2, y-2) in the first loop and (x+2,
            // y-2) in the second.
            for (j = -1; j < 2; j += 2)
            {


                //Up left/down right
                for (i = 1; IsSquareOnBoard(curPosX + (i * j), curPosY + (i * j)); i++)
                {

                    // If nothing is on the square, you can move there.
                    if (!board.veritaMenOnBoard[curPosX + (i * j), curPosY + (i * j)])
                    {
                        legalMovesArray[curPosX + (i * j), curPosY + (i * j)] = true;
                    }

                    // If something is there...
                    else
                    {
                        // If friendly piece, you can't.
                        if (board.veritaMenOnBoard[curPosX + (i * j), curPosY + (i * j)].team == this.team)
                        {
                            legalMovesArray[curPosX + (i * j), curPosY + (i * j)] = false;
                        }

                        // If not, you can take it.
                        else
                        {
                            legalMovesArray[curPosX + (i * j), curPosY + (i * j)] = true;
                        }
                        break;
                    }
                }

                //Down left/up right
                for (i = 1; IsSquareOnBoard(curPosX - (j * i), curPosY + (i * j)); i++)
                {
                    // If nothing is on the square, you can move there.
                    if (!board.veritaMenOnBoard[curPosX - (j * i), curPosY + (i * j)])
                    {
                        legalMovesArray[curPosX - (j * i), curPosY + (i * j)] = true;
                    }

                    // If something is there...
                    else
                    {
                        // If friendly piece, you can't.
                        if (board.veritaMenOnBoard[curPosX - (j * i), curPosY + (i * j)].team == this.team)
                        {
                            legalMovesArray[curPosX - (j * i), curPosY + (i * j)] = false;
                        }

                        // If not, you can take it.
                        else
                        {
                            legalMovesArray[curPosX - (j * i), curPosY + (i * j)] = true;
                        }
                        break;
                    }
                }

            }
        }
        MovesNeverLegal();
        return legalMovesArray;
    }
    
}
