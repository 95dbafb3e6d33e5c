// Plays Unity's part for the example and the tests: builds in code the scene and prefabs that the
// game's scripts look up by name, as the editor would hold them, and runs the frames. Sprites are
// blank placeholders that carry only a name. It also plays the network: Red's client, and the
// serialize ticks that carry a piece's VMSync to its remote copies.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExampleScene
{
    public Board board;
    public WallManager walls;
    public TurnManager turnManager;
    public Tracker tracker;
    public RespawnManager respawnManager;
    public PlayerController bluePlayer, redPlayer;
    public GameObject blueDeathSplatter, redDeathSplatter;
    public readonly List<VMSync> remoteCopies = new List<VMSync>();
    readonly List<VMSync> remoteOwners = new List<VMSync>();
    int frame;

    // The ability buttons' field prefixes in AbilitiesUI, and their marker components.
    static readonly Dictionary<AbilityType, string> fieldPrefix = new Dictionary<AbilityType, string>
    {
        { AbilityType.ROOKBISHOPSWAP, "rookBishopSwap" }, { AbilityType.CANONDEFENDER, "canonDefender" },
        { AbilityType.FORTIFY, "fortify" }, { AbilityType.DOUBLEMOVE, "doubleMove" },
        { AbilityType.SACRIFICE, "sacrifice" }, { AbilityType.STONEPIECES, "stonePieces" }
    };
    static readonly Dictionary<AbilityType, System.Type> marker = new Dictionary<AbilityType, System.Type>
    {
        { AbilityType.ROOKBISHOPSWAP, typeof(RookBishopSwapButton) }, { AbilityType.CANONDEFENDER, typeof(CanonDdefenderButton) },
        { AbilityType.FORTIFY, typeof(FortifyButton) }, { AbilityType.DOUBLEMOVE, typeof(DoubleMoveButton) },
        { AbilityType.SACRIFICE, typeof(SacrificeButton) }, { AbilityType.STONEPIECES, typeof(StonePiecesButton) }
    };

    /// <summary>
    /// The whole scene; with standardPieces, four pieces a team, each bulldozer on its path's
    /// first square. Call Start once any other pieces are added.
    /// </summary>
    public ExampleScene(bool standardPieces)
    {
        EngineLoop.Reset();
        GameObject boardObject = new GameObject("Board", typeof(RespawnManager), typeof(AudioNetworking), typeof(PhotonView));
        board = boardObject.AddComponent<Board>();
        respawnManager = boardObject.GetComponent<RespawnManager>();
        GameObject splatter = Child(Child(boardObject, "SpecialEffects"), "DeathSplatter");
        blueDeathSplatter = Child(splatter, "b_death");
        redDeathSplatter = Child(splatter, "r_death");
        blueDeathSplatter.SetActive(false);
        redDeathSplatter.SetActive(false);

        walls = new GameObject("Walls").AddComponent<WallManager>();
        turnManager = new GameObject("TurnManager").AddComponent<TurnManager>();
        GameObject abilities = new GameObject("SpecialAbilitiesManager");
        tracker = abilities.AddComponent<Tracker>();
        abilities.AddComponent<CanonDefender>().thisAbilityType = AbilityType.CANONDEFENDER;
        new GameObject("AudioManager").AddComponent<AudioManager>();

        GameObject deathSquares = new GameObject("BD_DeathSquares");
        foreach (string side in new[] { "B", "R" })
        {
            GameObject sideObject = Child(deathSquares, side);
            Child(sideObject, "DeathSquarePanel1").SetActive(false);
            Child(sideObject, "DeathSquarePanel2").SetActive(false);
        }

        GameObject prefabs = new GameObject("Prefabs");
        bluePlayer = AddPlayer(Team.BLUE, true, AbilityType.SACRIFICE, AbilityType.CANONDEFENDER, AbilityType.FORTIFY, prefabs);
        redPlayer = AddPlayer(Team.RED, false, AbilityType.CANONDEFENDER, AbilityType.STONEPIECES, AbilityType.DOUBLEMOVE, prefabs);

        if (standardPieces)
        {
            AddPiece(VeritaMenType.BULLDOZER, Team.BLUE, 4, 6);
            AddPiece(VeritaMenType.QUEEN, Team.BLUE, 4, 4);
            AddPiece(VeritaMenType.ROOK, Team.BLUE, 5, 3);
            AddPiece(VeritaMenType.SUPERPAWN, Team.BLUE, 3, 5);
            AddPiece(VeritaMenType.BULLDOZER, Team.RED, 2, 0);
            AddPiece(VeritaMenType.QUEEN, Team.RED, 2, 2);
            AddPiece(VeritaMenType.ROOK, Team.RED, 1, 3);
            AddPiece(VeritaMenType.SUPERPAWN, Team.RED, 3, 1);
        }
    }

    /// <summary>Runs the first frames: every Start, then the ability bars' lay-out.</summary>
    public void Start()
    {
        Run(0.05f);
    }

    public PlayerController PlayerOf(Team team)
    {
        return team == Team.BLUE ? bluePlayer : redPlayer;
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    public VeritaMen AddPiece(VeritaMenType type, Team team, int x, int y)
    {
        string name = team.ToString().ToLower() + " " + type.ToString().ToLower();
        GameObject piece = new GameObject(name);
        VeritaMen veritaMan;
        if (type == VeritaMenType.QUEEN) veritaMan = piece.AddComponent<Queen>();
        else if (type == VeritaMenType.ROOK) veritaMan = piece.AddComponent<Rook>();
        else if (type == VeritaMenType.SUPERPAWN) veritaMan = piece.AddComponent<Superpawn>();
        else veritaMan = piece.AddComponent<Bulldozer>();
        veritaMan.veritamenTypeOfThis = type;
        veritaMan.team = team;
        veritaMan.pos = new Vector2(x, y);
        piece.transform.position = GlobalFunctions.GridToWorldCoordinates(veritaMan.pos);

        SpriteManager sprites = piece.AddComponent<SpriteManager>();
        sprites.normalSprites = Sprites(name + " normal");
        sprites.corruptedSprites = Sprites(name + " corrupted");
        sprites.downgradedSprites = Sprites(name + " downgraded");
        piece.AddComponent<SpriteRenderer>().sprite = sprites.normalSprites[0];
        piece.AddComponent<PhotonView>().ObservedComponents.Add(piece.AddComponent<VMSync>());
        Child(piece, "sacrificeSkullEffect").SetActive(false);
        return veritaMan;
    }

    // The four variants in SpriteManager's order: plain, stone, glow, stone and glow.
    static List<Sprite> Sprites(string name)
    {
        return new List<Sprite> { new Sprite(name), new Sprite(name + " stone"), new Sprite(name + " glow"), new Sprite(name + " stone glow") };
    }

    PlayerController AddPlayer(Team team, bool isMine, AbilityType hidden, AbilityType normal1, AbilityType normal2, GameObject prefabs)
    {
        GameObject player = new GameObject(team == Team.BLUE ? "BluePlayer" : "RedPlayer");
        player.AddComponent<PhotonView>().isMine = isMine;
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.clientTeam = team;

        GameObject barObject = Child(player, "AbilityBar");
        AbilityPrefs picks = barObject.AddComponent<AbilityPrefs>();
        picks.hiddenPicked = hidden;
        picks.normalPicked = new AbilityType[] { normal1, normal2 };

        AbilitiesUI bar = barObject.AddComponent<AbilitiesUI>();
        foreach (KeyValuePair<AbilityType, string> ability in fieldPrefix)
        {
            string prefix = ability.Value;
            Button button = Child(prefabs, prefix + "Button", marker[ability.Key], typeof(Button), typeof(Image)).GetComponent<Button>();
            button.GetComponent<AbilityButton>().myAbilityType = ability.Key;
            button.GetComponent<Image>().sprite = new Sprite(prefix + " icon");
            RectTransform panel = (RectTransform)Child(button.gameObject, "abilityInfoPanel", typeof(RectTransform)).transform;
            panel.offsetMin = new Vector2(-300, -50);
            panel.offsetMax = new Vector2(-20, 50);
            Child(button.gameObject, "cd_over_effect").SetActive(false);
            typeof(AbilitiesUI).GetField(prefix + "Button").SetValue(bar, button);
            typeof(AbilitiesUI).GetField(prefix + "CDIcon").SetValue(bar, new Sprite(prefix + " cooldown icon"));
        }
        bar.blueHiddenAbility = Placeholder(prefabs, "blueHiddenAbility");
        bar.redHiddenAbility = Placeholder(prefabs, "redHiddenAbility");
        GameObject overlay = Child(prefabs, "cd_overlay", typeof(Image));
        Child(overlay, "cd_text", typeof(Text));
        bar.cd_overlay = overlay;
        return controller;
    }

    static Button Placeholder(GameObject prefabs, string name)
    {
        GameObject placeholder = Child(prefabs, name, typeof(Button), typeof(Image));
        placeholder.GetComponent<Image>().sprite = new Sprite("hidden ability");
        return placeholder.GetComponent<Button>();
    }

    /// <summary>
    /// A copy of the piece as the other client sees it: it follows the piece through VMSync.
    /// </summary>
    public VMSync AddRemoteCopy(VeritaMen veritaMan)
    {
        GameObject copy = new GameObject("remote " + veritaMan.name);
        copy.transform.position = veritaMan.transform.position;
        copy.AddComponent<PhotonView>().ObservedComponents.Add(copy.AddComponent<VMSync>());
        remoteOwners.Add(veritaMan.GetComponent<VMSync>());
        remoteCopies.Add(copy.GetComponent<VMSync>());
        return copy.GetComponent<VMSync>();
    }

    /// <summary>
    /// Runs frames of 0.025 s; every fourth frame each piece with a remote copy writes its view and
    /// the copy reads it, as PUN's serialize ticks do ten times a second.
    /// </summary>
    public void Run(float seconds)
    {
        for (float passed = 0; passed < seconds - 1e-4f; passed += 0.025f)
        {
            EngineLoop.Step(0.025f);
            if (++frame % 4 == 0)
                Serialize();
        }
    }

    void Serialize()
    {
        for (int i = 0; i < remoteOwners.Count; i++)
        {
            if (!remoteCopies[i])
                continue;
            // A piece destroyed through PhotonNetwork.Destroy goes on every client.
            if (!remoteOwners[i])
            {
                Object.Destroy(remoteCopies[i].gameObject);
                continue;
            }
            PhotonStream written = new PhotonStream(true, null);
            foreach (IPunObservable observed in remoteOwners[i].photonView.ObservedComponents)
                observed.OnPhotonSerializeView(written, new PhotonMessageInfo());
            PhotonStream read = new PhotonStream(false, written.ToArray());
            foreach (IPunObservable observed in remoteCopies[i].photonView.ObservedComponents)
                observed.OnPhotonSerializeView(read, new PhotonMessageInfo());
        }
    }

    /// <summary>
    /// A click on the team's ability button. Blue is this client, so the button on its bar is
    /// clicked; Red's bar is on its own client, which sends the RPC that its button's listener
    /// sends. False when Blue has no such button.
    /// </summary>
    public bool Click(Team team, AbilityType ability)
    {
        AbilitiesUI bar = PlayerOf(team).GetComponentInChildren<AbilitiesUI>();
        if (team == Team.RED)
        {
            Button redClientButton = new GameObject("red client's button", typeof(Button)).GetComponent<Button>();
            bar.AddListenersToButtons(redClientButton, ability);
            redClientButton.onClick.Invoke();
            Object.Destroy(redClientButton.gameObject);
            return true;
        }
        foreach (AbilityButton button in bar.GetComponentsInChildren<AbilityButton>())
        {
            if (button.myAbilityType == ability)
            {
                button.GetComponent<Button>().onClick.Invoke();
                return true;
            }
        }
        return false;
    }

    /// <summary>A move by the player whose turn it is, sent as its PlayerController's RPC.</summary>
    public void Move(Vector2 from, Vector2 to)
    {
        PlayerOf(board.currentTurn).photonView.RPC("PRPC_MoveVeritaMan", PhotonTargets.MasterClient, from, to);
    }
}
