/*
 * Checks piece moves, capture rules, turns, bulldozer sieges, deaths, sprites and remote copies on
 * a 7×7 board, each test in its own scene. A scene is built with true (a ready-made set of pieces)
 * or false (only the pieces added), then started before any move is read. Moves flattens a piece's
 * move grid into "x,y" strings so one string comparison can check a whole move set. Turns advance
 * either through Move or through paired SwitchTurn(false) calls. Positions are checked both as
 * board squares and as world coordinates, which are the square minus 3 on each axis.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// Walks x in the outer loop and y in the inner one, so squares come out sorted by x, then y,
    /// over the 0..6 range. That is why every expected string below is in that order; (5,4) comes
    /// before (5,5), for example.
    /// </summary>
    static List<string> Moves(VeritaMen piece)
    {
        bool[,] moves = piece.PossibleMoves();
        List<string> squares = new List<string>();
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                if (moves[x, y]) squares.Add(x + "," + y);
        return squares;
    }

    /// <summary>
    /// Returns the same scene after Start so a test can build and start it in one expression.
    /// </summary>
    static ExampleScene Started(ExampleScene scene)
    {
        scene.Start();
        return scene;
    }

    [Fact]
    public void QueenRookAndSuperpawnMovesStopAtPiecesTakeEnemiesAndNeverReachOwnSquareOrFarCorner()
    {
        // The true scene supplies the pieces read back at (4,4), (5,3) and (3,5); only the red
        // superpawn and the two blue rooks are added here.
        ExampleScene scene = new ExampleScene(true);
        VeritaMen redPawn = scene.AddPiece(VeritaMenType.SUPERPAWN, Team.RED, 0, 5);
        scene.AddPiece(VeritaMenType.ROOK, Team.BLUE, 1, 6);
        scene.AddPiece(VeritaMenType.ROOK, Team.BLUE, 0, 4);
        scene.Start();

        Assert.Equal("1,4 2,2 2,4 3,3 3,4 4,0 4,1 4,2 4,3 4,5 5,4 5,5 6,4", string.Join(" ", Moves(scene.board.veritaMenOnBoard[4, 4])));
        Assert.Equal("1,3 2,3 3,3 4,3 5,0 5,1 5,2 5,4 5,5 5,6 6,3", string.Join(" ", Moves(scene.board.veritaMenOnBoard[5, 3])));
        Assert.Equal("2,4 2,5 2,6 3,4 3,6 4,5", string.Join(" ", Moves(scene.board.veritaMenOnBoard[3, 5])));
        // Red takes only on its diagonal (x + 1, y + 1): the blue rook on (1, 6), not the one on (0, 4).
        Assert.Equal("0,6 1,4 1,5 1,6", string.Join(" ", Moves(redPawn)));
    }

    [Fact]
    public void WallPointsOnTheLineBlockTheHighGroundAndTheCorner()
    {
        // A false scene holds only the pieces added below, so no other piece can block or be taken
        // on these lines.
        ExampleScene scene = new ExampleScene(false);
        VeritaMen queen = scene.AddPiece(VeritaMenType.QUEEN, Team.RED, 2, 2);
        VeritaMen rook = scene.AddPiece(VeritaMenType.ROOK, Team.RED, 5, 1);
        VeritaMen onHighGround = scene.AddPiece(VeritaMenType.QUEEN, Team.BLUE, 1, 1);
        VeritaMen onEdge = scene.AddPiece(VeritaMenType.ROOK, Team.BLUE, 1, 0);
        VeritaMen redOnEdge = scene.AddPiece(VeritaMenType.ROOK, Team.RED, 6, 5);
        scene.Start();

        // The diagonal is the fence's gate; the column x = 5 passes the point (5, 4.5).
        Assert.Contains("5,5", Moves(queen));
        Assert.Contains("5,4", Moves(rook));
        Assert.DoesNotContain("5,5", Moves(rook));
        // From the high ground the corner is open on the diagonal, closed along the edges.
        Assert.Contains("0,0", Moves(onHighGround));
        Assert.DoesNotContain("0,0", Moves(onEdge));
        // The red rook on the edge is checked against the opposite corner, (6,6).
        Assert.DoesNotContain("6,6", Moves(redOnEdge));
    }

    [Fact]
    public void OpponentsFortifiedSquareAndStonePiecesCannotBeTaken()
    {
        ExampleScene scene = Started(new ExampleScene(true));
        VeritaMen redQueen = scene.board.veritaMenOnBoard[2, 2];
        // Taking (4,4) is legal before fortification, so any later refusal comes from the
        // fortified square or stone state.
        Assert.Contains("4,4", Moves(redQueen));

        // Only the fortified square itself is closed: (3,3), on the same diagonal just short of
        // it, stays reachable.
        scene.board.fortifiedSqaures[Team.BLUE] = new Vector2(4, 4);
        Assert.DoesNotContain("4,4", Moves(redQueen));
        Assert.Contains("3,3", Moves(redQueen));

        // (-1,-1) is the "no fortified square" value; the next test expects the same value after
        // the piece leaves. Clearing it here means only the stone flag can block (4,4).
        scene.board.fortifiedSqaures[Team.BLUE] = new Vector2(-1, -1);
        scene.board.stonePiecesOfTeam[Team.BLUE] = true;
        Assert.DoesNotContain("4,4", Moves(redQueen));
    }

    [Fact]
    public void AMoveTakesTheEnemyLeavesTheFortifiedSquareGlidesAndPassesTheTurn()
    {
        ExampleScene scene = Started(new ExampleScene(true));
        VeritaMen queen = scene.board.veritaMenOnBoard[4, 4];
        VeritaMen redQueen = scene.board.veritaMenOnBoard[2, 2];
        scene.board.fortifiedSqaures[Team.BLUE] = new Vector2(4, 4);
        // A tagged shield object stands in the scene so the test can check that leaving the
        // fortified square removes it.
        new GameObject("shield", typeof(FortifyShield)) { tag = "fortify_shield" };

        // (3,2) is not among the queen's moves from (4,4) in the first test, so this move is
        // refused and the turn stays with blue.
        scene.Move(new Vector2(4, 4), new Vector2(3, 2));
        Assert.Equal(Team.BLUE, scene.board.currentTurn);

        scene.Move(new Vector2(4, 4), new Vector2(2, 2));
        // Lets the glide finish before the world position is compared; a destroyed Unity object
        // then tests false.
        scene.Run(0.3f);
        Assert.False(redQueen);
        Assert.Same(queen, scene.board.veritaMenOnBoard[2, 2]);
        Assert.Null(scene.board.veritaMenOnBoard[4, 4]);
        Assert.Equal(new Vector2(2, 2), queen.pos);
        // Square (2,2) maps to world (-1,-1), the minus-3 offset.
        Assert.Equal(new Vector3(-1, -1, 0), queen.transform.position);
        Assert.Equal(new Vector2(-1, -1), scene.board.fortifiedSqaures[Team.BLUE]);
        Assert.Empty(GameObject.FindGameObjectsWithTag("fortify_shield"));
        Assert.Equal(Team.RED, scene.board.currentTurn);
        Assert.Equal(1, scene.turnManager.redTurn);
    }

    [Fact]
    public void AMoveIsRefusedForTheOtherTeamsPieceOrOffTurn()
    {
        ExampleScene scene = Started(new ExampleScene(true));
        // Blue may not move red's piece, and red may not move while it is blue's turn. Both calls
        // must leave the board and turn unchanged.
        scene.bluePlayer.photonView.RPC("PRPC_MoveVeritaMan", PhotonTargets.MasterClient, new Vector2(2, 2), new Vector2(2, 3));
        scene.redPlayer.photonView.RPC("PRPC_MoveVeritaMan", PhotonTargets.MasterClient, new Vector2(2, 2), new Vector2(2, 3));
        Assert.NotNull(scene.board.veritaMenOnBoard[2, 2]);
        Assert.Equal(Team.BLUE, scene.board.currentTurn);
    }

    [Fact]
    public void TakingABulldozerLiftsItsSieges()
    {
        ExampleScene scene = new ExampleScene(false);
        // The other bulldozer moves first, so that the wall would fall on its next move.
        scene.AddPiece(VeritaMenType.BULLDOZER, Team.RED, 2, 0);
        Bulldozer besieger = (Bulldozer)scene.AddPiece(VeritaMenType.BULLDOZER, Team.RED, 6, 3);
        scene.AddPiece(VeritaMenType.ROOK, Team.BLUE, 5, 4);
        scene.Start();
        // Advances the besieger along its path, so one turn switch brings it to (6,4), next to the
        // blue rook at (5,4).
        besieger.currentPos = 7;

        scene.board.SwitchTurn(false);
        Assert.Equal(new Vector2(6, 4), besieger.pos);
        scene.board.SwitchTurn(false);
        // The rook takes the bulldozer on its own turn. Wall [0,3] is expected to stand
        // afterwards.
        scene.Move(new Vector2(5, 4), new Vector2(6, 4));
        Assert.False(besieger);

        Assert.True(scene.walls.wallsArray[0, 3]);
    }

    [Fact]
    public void ADeadPieceShattersSplattersAndQueuesForRespawn()
    {
        ExampleScene scene = Started(new ExampleScene(true));
        VeritaMen redQueen = scene.board.veritaMenOnBoard[2, 2];
        VeritaMen redRook = scene.board.veritaMenOnBoard[1, 3];
        redRook.permaState = VeritaManState.CORRUPTED;
        redRook.beforeSacrifice = "QUEEN";

        // Captures the console while the queen is destroyed, so the played shatter sound can be
        // found in the log.
        string log = Logged.While(() => PhotonNetwork.Destroy(redQueen.gameObject));
        Assert.Contains("Playing sound shatter_audio", log);
        Assert.True(scene.redDeathSplatter.activeSelf);
        Assert.Equal(new Vector3(-1, -1, 0), scene.redDeathSplatter.transform.position);
        PhotonNetwork.Destroy(redRook.gameObject);

        // Red's turn counter is 0 and a queen waits 5 turns; the corrupted rook waits a rook's 3
        // after the last, and comes back as the queen it was before.
        Assert.Equal(new List<int> { 5, 8 }, scene.respawnManager.ReturnRespawnTurnListOfTeam(Team.RED));
        Assert.Equal(new List<VeritaMenType> { VeritaMenType.QUEEN, VeritaMenType.QUEEN }, scene.respawnManager.redRespawnTypes);
        // Runs the clock long enough for the splatter to hide itself.
        scene.Run(2.1f);
        Assert.False(scene.redDeathSplatter.activeSelf);
    }

    static GameObject Panel(int number)
    {
        // Looks up a death-square panel by its path in the scene hierarchy, so the name must match
        // exactly.
        return GameObject.Find("BD_DeathSquares/B/DeathSquarePanel" + number);
    }

    [Fact]
    public void TheBulldozerCrushesBesiegesBreaksWallsAndLeavesAtThePathsEnd()
    {
        ExampleScene scene = new ExampleScene(false);
        Bulldozer bulldozer = (Bulldozer)scene.AddPiece(VeritaMenType.BULLDOZER, Team.BLUE, 4, 6);
        VeritaMen inTheWay = scene.AddPiece(VeritaMenType.ROOK, Team.RED, 3, 6);
        scene.Start();

        List<int> path = new List<int>();
        // Each round switches the turn twice, one step for each side. The loop stops once the
        // bulldozer is gone; the tenth position is recorded on the last round in which it still
        // exists.
        for (int turn = 0; turn < 11 && bulldozer; turn++)
        {
            scene.board.SwitchTurn(false);
            scene.board.SwitchTurn(false);
            if (bulldozer) path.Add(bulldozer.currentPos);
            if (turn == 0)
            {
                Assert.False(inTheWay);
                Assert.Same(bulldozer, scene.board.veritaMenOnBoard[3, 6]);
                // The two panels stand at world (-1,3) and (-2,3), squares (2,6) and (1,6) under
                // the minus-3 offset.
                Assert.Equal(new Vector3(-1, 3, 0), Panel(1).transform.position);
                Assert.Equal(new Vector3(-2, 3, 0), Panel(2).transform.position);
            }
            if (turn == 4)
                Assert.True(scene.walls.wallsArray[1, 3]);
            if (turn == 7)
            {
                // Held on wall 2; it falls next turn, so (1, 0) is shown as in danger.
                Assert.False(scene.walls.wallsArray[1, 2]);
                Assert.True(scene.walls.wallsArray[1, 1]);
                Assert.True(Panel(1).activeSelf);
                Assert.Equal(new Vector3(-2, -3, 0), Panel(1).transform.position);
            }
        }

        // The bulldozer advances 2 per round, then 1, and stalls twice, at 10 and at 11, while
        // walls hold it.
        Assert.Equal(new List<int> { 1, 3, 5, 7, 8, 9, 10, 10, 11, 11 }, path);
        Assert.False(bulldozer);
        // By the end, every wall in row 1 from 0 to 5 has fallen, while wall [0,0] stands and both
        // panels are hidden.
        Assert.Equal(new bool[] { false, false, false, false, false, false },
            new bool[] { scene.walls.wallsArray[1, 0], scene.walls.wallsArray[1, 1], scene.walls.wallsArray[1, 2], scene.walls.wallsArray[1, 3], scene.walls.wallsArray[1, 4], scene.walls.wallsArray[1, 5] });
        Assert.True(scene.walls.wallsArray[0, 0]);
        Assert.False(Panel(1).activeSelf);
        Assert.False(Panel(2).activeSelf);
    }

    [Fact]
    public void APiecesSpriteFollowsItsStatesAndTheSkullShows()
    {
        ExampleScene scene = Started(new ExampleScene(true));
        VeritaMen queen = scene.board.veritaMenOnBoard[4, 4];
        SpriteRenderer renderer = queen.GetComponent<SpriteRenderer>();

        queen.tempState.Add(VeritaManState.STONE);
        queen.GetComponent<SpriteManager>().CallPRPCUpdateSprites();
        Assert.Equal("blue queen normal stone", renderer.sprite.name);

        queen.permaState = VeritaManState.DOWNGRADED;
        // Clearing removes the earlier stone, so only the glow is left with the new downgraded
        // state.
        queen.tempState.Clear();
        queen.tempState.Add(VeritaManState.TURNGLOW);
        queen.GetComponent<SpriteManager>().CallPRPCUpdateSprites();
        Assert.Equal("blue queen downgraded glow", renderer.sprite.name);

        queen.permaState = VeritaManState.CORRUPTED;
        // Stone is added twice but appears once in the name. The glow kept from before follows it,
        // giving "stone glow".
        queen.tempState.Add(VeritaManState.STONE);
        queen.tempState.Add(VeritaManState.STONE);
        queen.GetComponent<SpriteManager>().CallPRPCUpdateSprites();
        Assert.Equal("blue queen corrupted stone glow", renderer.sprite.name);

        queen.photonView().RPC("PRPC_ActivateSkullEffect", PhotonTargets.All);
        Assert.True(queen.transform.Find("sacrificeSkullEffect").gameObject.activeSelf);
    }

    [Fact]
    public void ARemoteCopyGlidesAfterThePiece()
    {
        ExampleScene scene = Started(new ExampleScene(true));
        VeritaMen queen = scene.board.veritaMenOnBoard[4, 4];
        VMSync copy = scene.AddRemoteCopy(queen);

        scene.Move(new Vector2(4, 4), new Vector2(4, 1));
        // After 0.2 s the copy is still gliding, so it differs from the piece. By 0.7 s in total
        // it reaches world (1,-2), square (4,1).
        scene.Run(0.2f);
        Assert.NotEqual(queen.transform.position, copy.transform.position);
        scene.Run(0.5f);
        Assert.Equal(new Vector3(1, -2, 0), copy.transform.position);

        // Two updates dispatched in one frame: the copy glides from where it stands, not jumps.
        copy.OnPhotonSerializeView(new PhotonStream(false, new object[] { new Vector3(1, -1, 0) }), new PhotonMessageInfo());
        copy.OnPhotonSerializeView(new PhotonStream(false, new object[] { new Vector3(1, 0, 0) }), new PhotonMessageInfo());
        Assert.Equal(new Vector3(1, -2, 0), copy.transform.position);

        PhotonNetwork.Destroy(queen.gameObject);
        scene.Run(0.1f);
        // Destroying the piece removes its remote copy within 0.1 s.
        Assert.False(copy);
    }
}

static class PieceViews
{
    /// <summary>
    /// Lets a test write queen.photonView() as if it were a member of the piece.
    /// </summary>
    public static PhotonView photonView(this VeritaMen piece) { return piece.GetComponent<PhotonView>(); }
}
