/*
 * xUnit tests that build a fresh ExampleScene, add pieces before calling Start, then press ability
 * buttons through Click and advance play with SwitchTurn. They check the board array, the
 * Tracker's cooldown lists, the WallManager's walls and the child transforms of each player's
 * ability bar. The last test reads the logged text to see which RPC names found no handler.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AbilityTests
{
    /// <summary>
    /// Index of the cannon in the Tracker's cooldown lists, which hold each ability at its ID minus
    /// 1.
    /// </summary>
    const int CanonSlot = 1;

    /// <summary>
    /// A red SUPERPAWN at (2, 5), which the tests expect Blue's cannon to reach.
    /// </summary>
    static ExampleScene SceneWithRedInBlueRange()
    {
        ExampleScene scene = new ExampleScene(true);
        scene.AddPiece(VeritaMenType.SUPERPAWN, Team.RED, 2, 5);
        scene.Start();
        return scene;
    }

    /// <summary>
    /// The transforms directly under the player's AbilitiesUI, in the order they were parented.
    /// </summary>
    static List<Transform> BarChildren(PlayerController player)
    {
        return player.GetComponentInChildren<AbilitiesUI>().transform.Cast<Transform>().ToList();
    }

    [Fact]
    public void BluesCannonClickStrikesAnEnemyInRangeStartsTheCooldownAndPassesTheTurn()
    {
        ExampleScene scene = SceneWithRedInBlueRange();
        VeritaMen target = scene.board.veritaMenOnBoard[2, 5];

        Assert.True(scene.Click(Team.BLUE, AbilityType.CANONDEFENDER));
        Assert.False(target);
        Assert.Null(scene.board.veritaMenOnBoard[2, 5]);
        // 4 is the cannon's full cooldown, written by SetCooldownOfAbilityForTeam on use.
        Assert.Equal(4, scene.tracker.blueAbilitiesCooldown[CanonSlot]);
        Assert.Equal(Team.RED, scene.board.currentTurn);
    }

    [Fact]
    public void RedsCannonArrivesAsItsClientsRpcAndLiftsAStruckBulldozersSieges()
    {
        ExampleScene scene = new ExampleScene(false);
        scene.AddPiece(VeritaMenType.BULLDOZER, Team.BLUE, 4, 6);
        Bulldozer blueBulldozer = (Bulldozer)scene.AddPiece(VeritaMenType.BULLDOZER, Team.BLUE, 0, 3);
        scene.Start();
        blueBulldozer.currentPos = 7;
        scene.board.SwitchTurn(false);
        scene.board.SwitchTurn(false);
        Assert.Equal(new Vector2(0, 2), blueBulldozer.pos);
        scene.board.SwitchTurn(false);

        Assert.True(scene.Click(Team.RED, AbilityType.CANONDEFENDER));
        Assert.False(blueBulldozer);
        Assert.Equal(4, scene.tracker.redAbilitiesCooldown[CanonSlot]);
        // The other blue bulldozer's move would have felled the wall its sieges held.
        Assert.Equal(Team.BLUE, scene.board.currentTurn);
        // Index [1, 3] is Red's wall 4. Striking the bulldozer lifts the sieges it laid, so the
        // wall is expected to stand.
        Assert.True(scene.walls.wallsArray[1, 3]);
    }

    [Fact]
    public void TheCannonDoesNothingOffTurnOnCooldownUnpickedOrWithNoEnemyInRange()
    {
        ExampleScene scene = new ExampleScene(true);
        scene.Start();
        scene.Click(Team.BLUE, AbilityType.CANONDEFENDER);
        Assert.Equal(-1, scene.tracker.blueAbilitiesCooldown[CanonSlot]);

        scene = SceneWithRedInBlueRange();
        scene.Click(Team.RED, AbilityType.CANONDEFENDER);
        scene.tracker.bluePickedAbilities[AbilityType.CANONDEFENDER] = false;
        scene.Click(Team.BLUE, AbilityType.CANONDEFENDER);
        Assert.NotNull(scene.board.veritaMenOnBoard[2, 5]);
        scene.tracker.bluePickedAbilities[AbilityType.CANONDEFENDER] = true;

        scene.tracker.blueAbilitiesCooldown[CanonSlot] = 2;
        scene.Click(Team.BLUE, AbilityType.CANONDEFENDER);
        Assert.NotNull(scene.board.veritaMenOnBoard[2, 5]);
        Assert.Equal(Team.BLUE, scene.board.currentTurn);
        // Red's slot is still -1, which shows that its off-turn click at the start did nothing.
        Assert.Equal(-1, scene.tracker.redAbilitiesCooldown[CanonSlot]);
    }

    [Fact]
    public void CooldownsCountDownOnTheirTeamsTurnsUntilReady()
    {
        ExampleScene scene = SceneWithRedInBlueRange();
        scene.Click(Team.BLUE, AbilityType.CANONDEFENDER);
        List<int> seen = new List<int>();
        // Each pass reads Blue's slot right after Blue's turn begins. On the last pass the turn is
        // left with Blue, so IsReadyToUse is asked on Blue's own turn.
        for (int turn = 0; turn < 4; turn++)
        {
            Assert.Equal(Team.RED, scene.board.currentTurn);
            scene.board.SwitchTurn(false);
            seen.Add(scene.tracker.blueAbilitiesCooldown[CanonSlot]);
            if (turn < 3)
                scene.board.SwitchTurn(false);
        }
        // Traced: the click sets 4, and Blue's next three turns give 3, 2 and 1. The fourth turn
        // gives -1 (ready) rather than 0.
        Assert.Equal(new List<int> { 3, 2, 1, -1 }, seen);
        Assert.True(GameObject.Find("SpecialAbilitiesManager").GetComponent<CanonDefender>().IsReadyToUse(Team.BLUE));
    }

    [Fact]
    public void TheBarsShowPicksCooldownsAndTheReadyFlash()
    {
        ExampleScene scene = SceneWithRedInBlueRange();
        List<Transform> blueBar = BarChildren(scene.bluePlayer);
        // Blue sees its own three picks by name. Red's first button shows "hidden ability" because
        // a hidden pick stays masked on the other player's view until it is used.
        Assert.Equal(new[] { "sacrifice icon", "canonDefender icon", "fortify icon" }, blueBar.Where(t => t.GetComponent<Button>()).Select(t => t.GetComponent<Image>().sprite.name));
        Assert.Equal(new[] { "hidden ability", "stonePieces cooldown icon", "doubleMove cooldown icon" }, BarChildren(scene.redPlayer).Where(t => t.GetComponent<Button>()).Select(t => t.GetComponent<Image>().sprite.name));
        Assert.Equal(new Vector3(385, 144, 0), blueBar[1].localPosition);

        scene.Click(Team.BLUE, AbilityType.CANONDEFENDER);
        scene.board.SwitchTurn(false);
        Transform overlay = BarChildren(scene.bluePlayer).Single(t => !t.GetComponent<Button>() && t.gameObject.activeSelf);
        Assert.Equal(new Vector3(385, 144, 0), overlay.localPosition);
        Assert.Equal("3", overlay.GetComponentInChildren<Text>().text);
        // 0.75 is 3 turns left out of a full cooldown of 4.
        Assert.Equal(0.75f, overlay.GetComponent<Image>().fillAmount);
        // Only the ready picks, slots 0 and 2, flash at the start of Blue's turn. The cannon at
        // slot 1 is still cooling.
        Assert.Equal(new[] { true, false, true }, blueBar.Take(3).Select(t => t.Find("cd_over_effect").gameObject.activeSelf));
        // The test expects the flash to be off within 2.1 seconds of frame time.
        scene.Run(2.1f);
        Assert.False(blueBar[0].Find("cd_over_effect").gameObject.activeSelf);
    }

    [Fact]
    public void TheOtherPlayersHiddenPickIsRevealedOnItsFirstUseOnly()
    {
        ExampleScene scene = new ExampleScene(false);
        scene.AddPiece(VeritaMenType.ROOK, Team.BLUE, 1, 0);
        scene.AddPiece(VeritaMenType.ROOK, Team.BLUE, 0, 1);
        scene.Start();
        for (int use = 0; use < 2; use++)
        {
            // Turns are advanced until it is Red's turn and Red's cannon is ready again, so each
            // use can fire.
            while (scene.board.currentTurn != Team.RED || scene.tracker.redAbilitiesCooldown[CanonSlot] != -1)
                scene.board.SwitchTurn(false);
            scene.Click(Team.RED, AbilityType.CANONDEFENDER);
        }
        Assert.Empty(Object.FindObjectsOfType<Rook>());

        List<Transform> redButtons = BarChildren(scene.redPlayer).Where(t => t.GetComponent<Button>()).ToList();
        // Two uses produce only one revealed cannon button, because the Tracker records a team
        // once its hidden pick has been revealed.
        Assert.Equal(1, redButtons.Count(t => t.GetComponent<Image>().sprite.name == "canonDefender cooldown icon"));
        // The revealed button sits at the mirror of Blue's slot position (385, 144).
        Assert.Equal(new Vector3(-385, -144, 0), redButtons.Last().localPosition);
        Transform overlay = BarChildren(scene.redPlayer).Single(t => !t.GetComponent<Button>() && t.gameObject.activeSelf);
        // The overlay shows the full cooldown of 4 set by the second use.
        Assert.Equal("4", overlay.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void TheOtherAbilityButtonsSendRpcsThatFindNoHandler()
    {
        ExampleScene scene = new ExampleScene(true);
        scene.Start();
        string log = Logged.While(() =>
        {
            scene.Click(Team.BLUE, AbilityType.SACRIFICE);
            scene.Click(Team.BLUE, AbilityType.FORTIFY);
            scene.Click(Team.RED, AbilityType.STONEPIECES);
            scene.Click(Team.RED, AbilityType.DOUBLEMOVE);
            scene.Click(Team.RED, AbilityType.ROOKBISHOPSWAP);
        });
        foreach (string rpc in new[] { "PRPC_ExecuteSacrifice", "PRPC_ExecuteFortify", "PRPC_ExecuteStonePieces", "PRPC_ExecuteDoubleMove", "PRPC_ExecuteRookBishopSwap" })
            Assert.Contains("no [PunRPC] method named " + rpc, log);
        // No handler ran, so the turn stays with Blue.
        Assert.Equal(Team.BLUE, scene.board.currentTurn);
    }
}
