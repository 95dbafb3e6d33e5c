// The example: builds the scene, runs its first frames, then reads commands, one a line, and
// prints what the game's classes computed. Blue is this process (the master client); Red plays
// as the other client, whose calls arrive here as RPCs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Squares are written X,Y with no space, because Run gets the words already split on spaces.
    /// </summary>
    const string Help = "commands: board | bars | moves X,Y | move X,Y X,Y | click blue|red ABILITY | fortify X,Y | stone blue|red on|off | perma X,Y NORMAL|CORRUPTED|DOWNGRADED [TYPE] | glow X,Y on|off | skull X,Y | follow X,Y | wait SECONDS | help | quit";

    static ExampleScene scene;

    public static void Main()
    {
        // True places the standard four pieces a team. Start then runs 0.05 s, which is two frames
        // of 0.025 s, so every Start and PlayerController's bar spawn, held back one frame, have
        // run before the first print.
        scene = new ExampleScene(true);
        scene.Start();
        Console.WriteLine("Scene built: Blue is this client (master), Red the other. " + Help);
        PrintBoard();
        string line;
        // ReadLine gives null at the end of input, which ends the loop just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            // Removing empty entries lets repeated spaces pass. A blank line gives no words and is
            // skipped without an echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            // Only FormatException is caught. Arg, Square, PieceAt, Enum and an unknown command
            // throw it, and float.Parse throws it for a badly written wait; any other exception
            // ends the program.
            try
            {
                Console.WriteLine(Run(words));
            }
            catch (FormatException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Dispatches on the first word and returns the text for Main to print. Board and bars print
    /// themselves and return an empty string, so a blank line follows them.
    /// </summary>
    static string Run(string[] w)
    {
        switch (w[0])
        {
            case "help": return Help;
            case "board": PrintBoard(); return "";
            case "bars": PrintBar(scene.bluePlayer); PrintBar(scene.redPlayer); return "";
            case "wait":
                scene.Run(float.Parse(Arg(w, 1)));
                return "time " + Time.time.ToString("0.00") + " s";
            case "moves":
            {
                VeritaMen piece = PieceAt(Arg(w, 1));
                // The grid is indexed [x, y] and listed x first, so for example 4,5 comes before
                // 5,0.
                bool[,] moves = piece.PossibleMoves();
                List<string> squares = new List<string>();
                for (int x = 0; x < 7; x++)
                    for (int y = 0; y < 7; y++)
                        if (moves[x, y]) squares.Add(x + "," + y);
                return piece.name + " can move to: " + (squares.Count == 0 ? "nothing" : string.Join(" ", squares));
            }
            case "move":
            {
                Vector2 from = Square(Arg(w, 1)), to = Square(Arg(w, 2));
                // The mover is taken before the RPC, because PRPC_MoveVeritaMan passes the turn
                // only when the move succeeds. An unchanged turn after 0.3 s therefore means the
                // move was refused, for any reason: an empty square, the wrong team or an illegal
                // target.
                Team mover = scene.board.currentTurn;
                scene.Move(from, to);
                // 0.3 s is twelve frames, so whatever the frame counter, it holds exactly three
                // serialize ticks for remote copies.
                scene.Run(0.3f);
                if (scene.board.currentTurn == mover)
                    return "refused: " + mover + " cannot move " + w[1] + " to " + w[2];
                return mover + " moved " + w[1] + " to " + w[2] + "; now " + scene.board.currentTurn + "'s turn";
            }
            case "click":
            {
                Team team = TeamOf(Arg(w, 1));
                AbilityType ability = Enum<AbilityType>(Arg(w, 2));
                // Click returns false only on Blue's path; Red's path always returns true.
                if (!scene.Click(team, ability))
                    return team + " has no " + ability + " button";
                scene.Run(0.3f);
                return team + " clicked " + ability + "; cooldowns " + team + ": " + Cooldowns(team) + "; now " + scene.board.currentTurn + "'s turn";
            }
            case "fortify":
            {
                // The fortify ability is not in these scripts: the square and its shield are set
                // as the network would.
                VeritaMen piece = PieceAt(Arg(w, 1));
                // Both the board's table and the tagged shield are set, since the game's scripts
                // may read either one.
                scene.board.fortifiedSqaures[piece.team] = piece.pos;
                GameObject shield = new GameObject("shield of " + piece.team, typeof(FortifyShield)) { tag = "fortify_shield" };
                shield.GetComponent<FortifyShield>().shieldOfTeam = piece.team;
                return piece.team + " fortified " + w[1];
            }
            case "stone":
            {
                Team team = TeamOf(Arg(w, 1));
                // Any word other than on turns the stone state off.
                bool on = Arg(w, 2) == "on";
                scene.board.stonePiecesOfTeam[team] = on;
                foreach (VeritaMen piece in UnityEngine.Object.FindObjectsOfType<VeritaMen>().Where(p => p.team == team))
                {
                    // Removing before adding keeps this command from adding STONE a second time
                    // when on is repeated.
                    piece.tempState.Remove(VeritaManState.STONE);
                    if (on) piece.tempState.Add(VeritaManState.STONE);
                    piece.GetComponent<SpriteManager>().CallPRPCUpdateSprites();
                }
                return team + " stone pieces " + (on ? "on" : "off");
            }
            case "perma":
            {
                VeritaMen piece = PieceAt(Arg(w, 1));
                piece.permaState = Enum<VeritaManState>(Arg(w, 2));
                // Without a fourth word, the type before sacrifice is the piece's own type name.
                // The given word is upper-cased to match names such as QUEEN.
                piece.beforeSacrifice = w.Length > 3 ? w[3].ToUpper() : piece.veritamenTypeOfThis.ToString();
                piece.GetComponent<SpriteManager>().CallPRPCUpdateSprites();
                return piece.name + " sprite: " + piece.GetComponent<SpriteRenderer>().sprite.name;
            }
            case "glow":
            {
                VeritaMen piece = PieceAt(Arg(w, 1));
                piece.tempState.Remove(VeritaManState.TURNGLOW);
                if (Arg(w, 2) == "on") piece.tempState.Add(VeritaManState.TURNGLOW);
                piece.GetComponent<SpriteManager>().CallPRPCUpdateSprites();
                return piece.name + " sprite: " + piece.GetComponent<SpriteRenderer>().sprite.name;
            }
            case "skull":
            {
                VeritaMen piece = PieceAt(Arg(w, 1));
                // PhotonTargets.All includes this client, so the skull's activeSelf is read
                // straight after the call.
                piece.GetComponent<PhotonView>().RPC("PRPC_ActivateSkullEffect", PhotonTargets.All);
                return piece.name + " skull effect shown: " + piece.transform.Find("sacrificeSkullEffect").gameObject.activeSelf;
            }
            case "follow":
            {
                VeritaMen piece = PieceAt(Arg(w, 1));
                // The copy starts at the piece's world position and follows it only on serialize
                // ticks, every fourth frame. After a move it catches up within the next 0.1 s of
                // waiting.
                scene.AddRemoteCopy(piece);
                return "remote copy of " + piece.name + " at " + piece.transform.position;
            }
        }
        throw new FormatException("unknown command: " + w[0] + " (try help)");
    }

    /// <summary>
    /// Checks the index first, so that a short command gets a readable message instead of an index
    /// exception.
    /// </summary>
    static string Arg(string[] w, int i)
    {
        if (i >= w.Length) throw new FormatException(w[0] + ": missing argument (try help)");
        return w[i];
    }

    static Vector2 Square(string text)
    {
        string[] xy = text.Split(',');
        int x, y;
        // For example "4,6" becomes (4, 6), while "4 6" or "4,x" is refused.
        if (xy.Length != 2 || !int.TryParse(xy[0], out x) || !int.TryParse(xy[1], out y))
            throw new FormatException("not a square: " + text + " (write X,Y)");
        // The range 0 to 6 matches the 7 by 7 board, so PieceAt can index veritaMenOnBoard without
        // going out of bounds.
        if (x < 0 || x > 6 || y < 0 || y > 6)
            throw new FormatException("square off the board: " + text);
        return new Vector2(x, y);
    }

    static VeritaMen PieceAt(string text)
    {
        Vector2 square = Square(text);
        VeritaMen piece = scene.board.veritaMenOnBoard[(int)square.x, (int)square.y];
        // Unity's bool test on an object is false for both an empty square and a destroyed piece.
        if (!piece) throw new FormatException("no piece on " + text);
        return piece;
    }

    static Team TeamOf(string text)
    {
        return Enum<Team>(text);
    }

    static T Enum<T>(string text) where T : struct
    {
        T value;
        // Parsing ignores case, so queen gives QUEEN. TryParse also accepts a number such as 9,
        // which IsDefined then rejects when it is no member of T.
        if (!System.Enum.TryParse(text, true, out value) || !System.Enum.IsDefined(typeof(T), value))
            throw new FormatException("unknown " + typeof(T).Name + ": " + text + " (one of " + string.Join(", ", System.Enum.GetNames(typeof(T))) + ")");
        return value;
    }

    static string Cooldowns(Team team)
    {
        List<int> cooldowns = team == Team.BLUE ? scene.tracker.blueAbilitiesCooldown : scene.tracker.redAbilitiesCooldown;
        // The slot index starts at 0, and slot + 1 goes through ResolveIDToAbility, so slot i
        // names the ability whose enum value is i. A value of -1 there means ready, as SwitchTurn
        // sets it.
        return string.Join(" ", cooldowns.Select((turns, slot) => GlobalFunctions.ResolveIDToAbility(slot + 1) + "=" + turns));
    }

    static void PrintBoard()
    {
        Board board = scene.board;
        Console.WriteLine("    x: 0 1 2 3 4 5 6   (blue upper case, red lower: Q queen, R rook, S superpawn, D bulldozer)");
        // Rows run from y = 6 down, so higher y prints higher, as it sits in the world.
        for (int y = 6; y >= 0; y--)
        {
            string row = "  y=" + y + " ";
            for (int x = 0; x < 7; x++)
            {
                VeritaMen piece = board.veritaMenOnBoard[x, y];
                // A bulldozer shows as D instead of its first letter. Red letters are then
                // lower-cased.
                string letter = !piece ? "." : piece.veritamenTypeOfThis == VeritaMenType.BULLDOZER ? "D" : piece.veritamenTypeOfThis.ToString().Substring(0, 1);
                row += (piece && piece.team == Team.RED ? letter.ToLower() : letter) + " ";
            }
            Console.WriteLine(row);
        }
        Console.WriteLine("turn: " + board.currentTurn + " (blue turn " + scene.turnManager.blueTurn + ", red turn " + scene.turnManager.redTurn + ")");
        foreach (Team team in new[] { Team.BLUE, Team.RED })
        {
            string wallsStanding = "";
            // Six walls a team, indexed [(int)team, wall]. A standing wall prints its 1-based
            // number and a fallen one prints -, as in 12-456.
            for (int wall = 0; wall < 6; wall++)
                wallsStanding += scene.walls.wallsArray[(int)team, wall] ? (wall + 1).ToString() : "-";
            List<VeritaMenType> types = team == Team.BLUE ? scene.respawnManager.blueRespawnTypes : scene.respawnManager.redRespawnTypes;
            // types[i] pairs with turns[i] because AddVeritaManToRespawnList always appends to
            // both lists together.
            List<int> turns = scene.respawnManager.ReturnRespawnTurnListOfTeam(team);
            Console.WriteLine(team + ": cooldowns " + Cooldowns(team) + "; walls standing " + wallsStanding
                + "; respawns " + (turns.Count == 0 ? "none" : string.Join(" ", turns.Select((turn, i) => types[i] + "@turn" + turn)))
                + "; fortified " + board.fortifiedSqaures[team] + "; stone " + board.stonePiecesOfTeam[team]
                + "; death squares " + DeathSquares(team == Team.BLUE ? "B" : "R"));
        }
        Console.WriteLine("death splatter shown: blue " + scene.blueDeathSplatter.activeSelf + ", red " + scene.redDeathSplatter.activeSelf);
        // Destroyed copies test false and are skipped, though they stay in the list.
        for (int i = 0; i < scene.remoteCopies.Count; i++)
            if (scene.remoteCopies[i])
                Console.WriteLine(scene.remoteCopies[i].name + " at " + scene.remoteCopies[i].transform.position);
    }

    static string DeathSquares(string side)
    {
        List<string> shown = new List<string>();
        // Finds the side's object by path. Adding 3 to a panel's position undoes
        // GridToWorldCoordinates, so world (1, -3) prints as 4,0.
        foreach (Transform panel in GameObject.Find("BD_DeathSquares/" + side).transform)
            if (panel.gameObject.activeSelf)
                shown.Add((panel.position.x + 3) + "," + (panel.position.y + 3));
        return shown.Count == 0 ? "none" : string.Join(" ", shown);
    }

    static void PrintBar(PlayerController player)
    {
        Console.WriteLine(player.clientTeam + "'s bar" + (player.photonView.isMine ? " (this client's own)" : " (as this client sees it)") + ":");
        // Goes over the bar's direct children. A child with a Button is reported by its icon and
        // position, and flagged when its cd_over_effect is active. Any other child is reported
        // only while it is active, and is read as a cooldown overlay with its text and fill.
        foreach (Transform child in player.GetComponentInChildren<AbilitiesUI>().transform)
        {
            Image image = child.GetComponent<Image>();
            if (child.GetComponent<Button>())
            {
                Transform effect = child.Find("cd_over_effect");
                Console.WriteLine("  button " + image.sprite.name + " at " + child.localPosition + (effect && effect.gameObject.activeSelf ? " READY FLASH" : ""));
            }
            else if (child.gameObject.activeSelf)
                Console.WriteLine("  cooldown overlay at " + child.localPosition + ": " + child.GetComponentInChildren<Text>().text + " turns, fill " + image.fillAmount.ToString("0.00"));
        }
    }
}
