/*
 * Base behaviour for a piece on a 7x7 board. On Start it finds the scene's board, walls, turn
 * manager and respawn manager, and it keeps a grid of legal target squares that drives moves and
 * captures. Subclasses supply PossibleMoves. MovesNeverLegal then strips the squares that
 * fortifications, stone pieces, wall points around the high ground and the home corners forbid,
 * and MoveVeritaMan consumes the grid. When the piece is destroyed, it clears its team's
 * fortification, plays death effects and queues itself on its team's respawn list with a cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum VeritaManState { CORRUPTED, DOWNGRADED, STONE, TURNGLOW, NORMAL };
public enum VeritaMenType { QUEEN, ROOK, BISHOP, SUPERPAWN, BULLDOZER };

public abstract class VeritaMen : MonoBehaviour
{
    public Vector2 pos;
    public Team team;
    public Board board;
    public WallManager walls;
    public RespawnManager respawnManager;
    public TurnManager turnManager;
    [Tooltip("The VeritaManType of this piece")]
    public VeritaMenType veritamenTypeOfThis;
    /// <summary>
    /// Checked in OnDestroy: NORMAL respawns the piece as its own type, and any other value
    /// respawns it as the type named in beforeSacrifice.
    /// </summary>
    public VeritaManState permaState = VeritaManState.NORMAL;
    public List<VeritaManState> tempState = new List<VeritaManState>();
    public int killThisAtTurn = -1;
    public VMSync thisVMSync;
    public bool addThisToRespawnList = true;
    public string beforeSacrifice;
    public Sprite corruptedSprite;
    public Sprite downSprite;
    /// <summary>
    /// Indexed [x, y] over the board, both from 0 to 6, where true marks a square this piece may
    /// move to. MoveVeritaMan sets it to null, so ResetLegalMovesArray must run before it is read
    /// again.
    /// </summary>
    public bool[,] legalMovesArray = new bool[7, 7];

    public void Start()
    {
        // Scene objects are looked up by exact name, so if Board, Walls or TurnManager is renamed
        // in the scene, the GetComponent call on the null result throws.
        this.board = GameObject.Find("Board").GetComponent<Board>();
        this.walls = GameObject.Find("Walls").GetComponent<WallManager>();
        this.turnManager = GameObject.Find("TurnManager").GetComponent<TurnManager>();
        this.respawnManager = board.gameObject.GetComponent<RespawnManager>();
        this.thisVMSync = this.gameObject.GetComponent<VMSync>();

        // A bulldozer's two death-square panels come from its team's branch of BD_DeathSquares, B
        // for blue and R for red.
        if (veritamenTypeOfThis == VeritaMenType.BULLDOZER)
        {
            if (team == Team.BLUE)
            {
                this.GetComponent<Bulldozer>().deathSquare1 = GameObject.Find("BD_DeathSquares/B/DeathSquarePanel1");
                this.GetComponent<Bulldozer>().deathSquare2 = GameObject.Find("BD_DeathSquares/B/DeathSquarePanel2");
            }
            else
            {
                this.GetComponent<Bulldozer>().deathSquare1 = GameObject.Find("BD_DeathSquares/R/DeathSquarePanel1");
                this.GetComponent<Bulldozer>().deathSquare2 = GameObject.Find("BD_DeathSquares/R/DeathSquarePanel2");
            }
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the target is not marked legal. Otherwise any piece
    /// on the target is captured through PhotonNetwork.Destroy, and this piece glides there over
    /// 0.25 s; pos itself is not updated here.
    /// </summary>
    public bool MoveVeritaMan(Vector2 moveToSquare)
    {
        if (this.legalMovesArray[(int)moveToSquare.x, (int)moveToSquare.y])
        {
            if (board.veritaMenOnBoard[(int)moveToSquare.x, (int)moveToSquare.y])
            {
                // Capturing a bulldozer resets the siege values of the team opposite to the mover
                // and flags the bulldozer as destroyed in this frame before the network destroy.
                if (board.veritaMenOnBoard[(int)moveToSquare.x, (int)moveToSquare.y].gameObject.GetComponent<Bulldozer>())
                {
                    if (team == Team.BLUE)
                        this.walls.ResetSiegeValues(Team.RED);
                    else
                        this.walls.ResetSiegeValues(Team.BLUE);

                    board.veritaMenOnBoard[(int)moveToSquare.x, (int)moveToSquare.y].gameObject.GetComponent<Bulldozer>().toBeDestroyedInCurrentFrame = true;
                }

                PhotonNetwork.Destroy(board.veritaMenOnBoard[(int)moveToSquare.x, (int)moveToSquare.y].gameObject);
            }

            // Leaving the team's own fortified square ends the fortification: that team's shields
            // are network-destroyed and the square becomes (-1, -1), which CheckFortifications
            // reads as no fortified square.
            Vector2 fortifiedSquareOfTeam = (Vector2)board.fortifiedSqaures[this.team];
            if (pos.x == fortifiedSquareOfTeam.x && pos.y == fortifiedSquareOfTeam.y)
            {
                GameObject[] shields = GameObject.FindGameObjectsWithTag("fortify_shield");
                foreach (GameObject shield in shields)
                {
                    if (shield.GetComponent<FortifyShield>().shieldOfTeam == this.team)
                        PhotonNetwork.Destroy(shield);
                }

                board.fortifiedSqaures[this.team] = new Vector2(-1, -1);
            }

            StartCoroutine(MovePieceOverTime(this.gameObject, GlobalFunctions.GridToWorldCoordinates(moveToSquare), 0.25f));
            // With the grid nulled, a second call before the next reset throws instead of reusing
            // stale moves.
            this.legalMovesArray = null;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// The base pattern marks only the centre square (3, 3); the method is virtual so subclasses
    /// can supply their own patterns.
    /// </summary>
    public virtual bool[,] PossibleMoves()
    {
        bool[,] array = new bool[7, 7];
        array[3, 3] = true;
        return array;
    }

    /// <summary>
    /// Rules out a high-ground target when a wall point lies exactly on the straight line from this
    /// piece's square to that target. Both corners are cleared first, and only the team's own
    /// corner can be set again, by the second loop.
    /// </summary>
    bool[,] LegalMovesToHighGround()
    {
        this.legalMovesArray[0, 0] = false;
        this.legalMovesArray[6, 6] = false;

        int pointColor;
        int[][] hGSquare = new int[3][];
        if (team == Team.BLUE)
        {
            // pointColor selects the wall-point lists, 1 for blue and 0 for red. The three squares
            // are the team's high ground beside its own corner.
            pointColor = 1;
            hGSquare[0] = new int[] { 1, 0 };
            hGSquare[1] = new int[] { 1, 1 };
            hGSquare[2] = new int[] { 0, 1 };
        }
        else
        {
            pointColor = 0;
            hGSquare[0] = new int[] { 5, 6 };
            hGSquare[1] = new int[] { 5, 5 };
            hGSquare[2] = new int[] { 6, 5 };
        }

        int x = (int)this.pos.x;
        int y = (int)this.pos.y;
        for (int hGSq = 0; hGSq < 3; hGSq++)
        {
            int x2 = hGSquare[hGSq][0];
            int y2 = hGSquare[hGSq][1];

            if (this.legalMovesArray[x2, y2])
            {
                for (int point = 0; point < 7; point++)
                {
                    float offsetFromLine;

                    // Vertical line: a point lies on it exactly when its x equals the piece's x.
                    if (x2 - x == 0)
                        offsetFromLine = walls.pointBlocksHG[pointColor][point].x - x;
                    else
                        offsetFromLine = walls.pointBlocksHG[pointColor][point].y - (y2 - y) / (x2 - x) * walls.pointBlocksHG[pointColor][point].x - (-((y2 - y) / (x2 - x) * x) + y);

                    // In the other branch, offset is p.y - (m * p.x + b), with slope m = (y2 - y)
                    // / (x2 - x) and intercept b = y - m * x. Example: a piece at (3, 3) and
                    // target (1, 1) give m = 1 and b = 0, so a wall point at (2, 2) yields offset
                    // 0 and the target is blocked.
                    if (offsetFromLine == 0)
                    {
                        legalMovesArray[x2, y2] = false;
                        break;
                    }
                    else legalMovesArray[x2, y2] = true;
                }
            }
        }

        // From one of its own high-ground squares, the piece may reach its team's corner, (0, 0)
        // for blue or (6, 6) for red, unless one of three wall points in pointBLocksWS lies on the
        // line to it. The corner is set legal or illegal here, whatever the earlier pattern said.
        for (int hGSq = 0; hGSq < 3; hGSq++)
        {
            if ((int)this.pos.x == hGSquare[hGSq][0] && (int)this.pos.y == hGSquare[hGSq][1])
            {
                int westSpawnX, westSpawnY;

                if (team == Team.BLUE)
                {
                    westSpawnX = 0;
                    westSpawnY = 0;
                    pointColor = 1;
                }
                else
                {
                    westSpawnX = 6;
                    westSpawnY = 6;
                    pointColor = 0;
                }

                x = (int)this.pos.x;
                int y2 = (int)this.pos.y;
                for (int point = 0; point < 3; point++)
                {
                    float offsetFromLine;

                    if (westSpawnX - x == 0)
                        offsetFromLine = walls.pointBLocksWS[pointColor][point].x - x;
                    else
                        offsetFromLine = walls.pointBLocksWS[pointColor][point].y - (westSpawnY - y2) / (westSpawnX - x) * walls.pointBLocksWS[pointColor][point].x - (-((westSpawnY - y2) / (westSpawnX - x) * x) + y2);

                    if (offsetFromLine == 0)
                    {
                        this.legalMovesArray[westSpawnX, westSpawnY] = false;
                        break;
                    }
                    else this.legalMovesArray[westSpawnX, westSpawnY] = true;
                }
            }
        }

        // Diagonal moves across the middle high-ground square are dropped when that square itself
        // is not legal. For blue, (2, 0) to (0, 2) and back depend on (1, 1); for red, (6, 4) to
        // (4, 6) and back depend on (5, 5).
        if (team == Team.BLUE)
        {
            if ((int)this.pos.x == 2 && (int)this.pos.y == 0 && this.legalMovesArray[0, 2] && !this.legalMovesArray[1, 1])
                this.legalMovesArray[0, 2] = false;
            if ((int)this.pos.x == 0 && (int)this.pos.y == 2 && this.legalMovesArray[2, 0] && !this.legalMovesArray[1, 1])
                this.legalMovesArray[2, 0] = false;
        }
        else
        {
            if ((int)this.pos.x == 6 && (int)this.pos.y == 4 && this.legalMovesArray[4, 6] && !this.legalMovesArray[5, 5])
                this.legalMovesArray[4, 6] = false;
            if ((int)this.pos.x == 4 && (int)this.pos.y == 6 && this.legalMovesArray[6, 4] && !this.legalMovesArray[5, 5])
                this.legalMovesArray[6, 4] = false;
        }

        return this.legalMovesArray;
    }

    /// <summary>
    /// Removes squares the opposing team protects. That includes its fortified square, unless x
    /// holds the -1 marker. While that team's stone-pieces flag is set, it also includes every
    /// square holding one of its pieces, so none of them can be captured.
    /// </summary>
    bool[,] CheckFortifications()
    {
        Team teamToLookAtForFortification;
        if (team == Team.BLUE)
            teamToLookAtForFortification = Team.RED;
        else
            teamToLookAtForFortification = Team.BLUE;

        Vector2 fortifiedSquareOfTeam = (Vector2)board.fortifiedSqaures[teamToLookAtForFortification];
        if (fortifiedSquareOfTeam.x != -1)
            this.legalMovesArray[(int)fortifiedSquareOfTeam.x, (int)fortifiedSquareOfTeam.y] = false;

        if ((bool)board.stonePiecesOfTeam[teamToLookAtForFortification])
        {
            int i = 0, j = 0;

            for (i = 0; i < 7; i++)
            {
                for (j = 0; j < 7; j++)
                {
                    if (board.veritaMenOnBoard[i, j])
                    {
                        if (board.veritaMenOnBoard[i, j].team == teamToLookAtForFortification)
                            legalMovesArray[i, j] = false;
                    }
                }
            }
        }

        return legalMovesArray;
    }

    /// <summary>
    /// Both coordinates must lie in 0 to 6 inclusive; for example, (6, 0) is on the board and (7,
    /// 0) is not.
    /// </summary>
    public bool IsSquareOnBoard(int x, int y)
    {
        if (x > 6 || x < 0)
            return false;
        if (y > 6 || y < 0)
            return false;

        return true;
    }

    /// <summary>
    /// Replaces the grid with a fresh all-false array, which is also how it becomes usable again
    /// after MoveVeritaMan nulls it.
    /// </summary>
    public bool[,] ResetLegalMovesArray()
    {
        this.legalMovesArray = new bool[7, 7];
        for (int j = 0; j < 7; j++)
            for (int i = 0; i < 7; i++)
                this.legalMovesArray[i, j] = false;
        return this.legalMovesArray;
    }

    /// <summary>
    /// Expects a move pattern already in legalMovesArray and applies the restrictions in order:
    /// fortifications and stone pieces, then high-ground lines, then the opponent's corner, where
    /// blue loses (6, 6) and red loses (0, 0). Last comes the square the piece stands on, so
    /// staying put is never legal.
    /// </summary>
    public bool[,] MovesNeverLegal()
    {
        this.CheckFortifications();

        this.LegalMovesToHighGround();

        if (this.team == Team.BLUE)
            this.legalMovesArray[6, 6] = false;
        else
            this.legalMovesArray[0, 0] = false;

        this.legalMovesArray[(int)this.pos.x, (int)this.pos.y] = false;

        return this.legalMovesArray;
    }

    /// <summary>
    /// Invoked over the network as an RPC; it shows the sacrificeSkullEffect child only if the
    /// piece has one.
    /// </summary>
    [PunRPC]
    public void PRPC_ActivateSkullEffect()
    {
        if (this.gameObject.transform.Find("sacrificeSkullEffect"))
            this.gameObject.transform.Find("sacrificeSkullEffect").gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves objectToMove linearly in 0.025 s steps of real time, unaffected by time scale, then
    /// snaps to endPos. MoveVeritaMan's 0.25 s gives about ten steps.
    /// </summary>
    public IEnumerator MovePieceOverTime(GameObject objectToMove, Vector3 endPos, float time)
    {
        Vector3 startPos = objectToMove.transform.position;
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            objectToMove.transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / time));
            elapsedTime += 0.025f;
            yield return new WaitForSecondsRealtime(0.025f);
        }
        objectToMove.transform.position = endPos;
    }

    /// <summary>
    /// Runs whenever the piece's object is destroyed, including a capture through
    /// PhotonNetwork.Destroy in MoveVeritaMan.
    /// </summary>
    void OnDestroy()
    {
        // Only the master client clears the fortification, so the shields are network-destroyed
        // once rather than by every client.
        if (PhotonNetwork.isMasterClient)
        {
            Vector2 fortifiedSquareOfTeam = (Vector2)board.fortifiedSqaures[this.team];
            if (pos.x == fortifiedSquareOfTeam.x && pos.y == fortifiedSquareOfTeam.y)
            {
                GameObject[] shields = GameObject.FindGameObjectsWithTag("fortify_shield");
                foreach (GameObject shield in shields)
                {
                    if (shield.GetComponent<FortifyShield>().shieldOfTeam == this.team)
                        PhotonNetwork.Destroy(shield);
                }

                board.fortifiedSqaures[this.team] = new Vector2(-1, -1);
            }
        }

        AudioManager.instance.PlaySound("shatter_audio");

        // A destroyed bulldozer hides every child of its team's death-square group.
        if (veritamenTypeOfThis == VeritaMenType.BULLDOZER)
        {
            Debug.Log("reached");
            if (team == Team.BLUE)
            {
                GameObject o = GameObject.Find("BD_DeathSquares/B");
                foreach (Transform t in o.transform)
                {
                    t.gameObject.SetActive(false);
                }
            }
            else
            {
                GameObject o = GameObject.Find("BD_DeathSquares/R");
                foreach (Transform t in o.transform)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }

        // The team-coloured death splatter is moved to where the piece was and shown; the board
        // switches special effects off again after 2 s.
        if (team == Team.BLUE)
        {
            GameObject deathAnim = board.transform.Find("SpecialEffects").transform.Find("DeathSplatter").transform.Find("b_death").gameObject;
            deathAnim.transform.position = this.transform.position;
            deathAnim.SetActive(true);
        }
        else
        {
            GameObject deathAnim = board.transform.Find("SpecialEffects").transform.Find("DeathSplatter").transform.Find("r_death").gameObject;
            deathAnim.transform.position = this.transform.position;
            deathAnim.SetActive(true);
        }

        board.InvokeDeactivateSpecialEffectsInXSeconds(2.0f);

        //Find the cooldown turn timer of this veritaMan..
        int currentTurn;
        List<int> respawnList;
        if (team == Team.BLUE)
        {
            currentTurn = turnManager.blueTurn;
            respawnList = respawnManager.ReturnRespawnTurnListOfTeam(Team.BLUE);
        }
        else
        {
            currentTurn = turnManager.redTurn;
            respawnList = respawnManager.ReturnRespawnTurnListOfTeam(Team.RED);
        }
        // Respawns queue behind each other. With cooldown 3 at turn 5 and an empty list, the piece
        // returns at turn 8; if the list already ends with 8, it returns at 11.
        int finalCooldown;
        if (respawnList.Count == 0)
            finalCooldown = GlobalFunctions.GetCooldownOfVeritaMantype(veritamenTypeOfThis) + currentTurn;
        else
            finalCooldown = respawnList[respawnList.Count - 1] + GlobalFunctions.GetCooldownOfVeritaMantype(veritamenTypeOfThis);

        //Call RespawnManager and add this VeritaMan to respawn List
        if (this.permaState == VeritaManState.NORMAL)
        {
            if (addThisToRespawnList)
                respawnManager.AddVeritaManToRespawnList(veritamenTypeOfThis, finalCooldown, team);
        }
        else
        {
            // A piece in any non-normal permanent state is queued as the type named in
            // beforeSacrifice, and this path ignores addThisToRespawnList.
            VeritaMenType before = (GlobalFunctions.ResolveStringToVeritaManType(beforeSacrifice)).Value;
            respawnManager.AddVeritaManToRespawnList(before, finalCooldown, team);
        }
    }
}
