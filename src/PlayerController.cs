using System.Collections;
using UnityEngine;

/// <summary>
/// One per player, with a PhotonView; its child holds the player's AbilitiesUI and AbilityPrefs.
/// Its RPCs run on the master client, for the player who sent them.
/// </summary>
public class PlayerController : Photon.MonoBehaviour
{
    public Team clientTeam;

    void Start()
    {
        Board board = GameObject.Find("Board").GetComponent<Board>();
        board.photonViewID_clientTeam[photonView.viewID] = clientTeam;

        Tracker tracker = FindObjectOfType<Tracker>();
        AbilityPrefs picks = GetComponentInChildren<AbilityPrefs>();
        Hashtable pickedAbilities = clientTeam == Team.BLUE ? tracker.bluePickedAbilities : tracker.redPickedAbilities;
        pickedAbilities[picks.hiddenPicked] = true;
        pickedAbilities[picks.normalPicked[0]] = true;
        pickedAbilities[picks.normalPicked[1]] = true;

        StartCoroutine(SpawnAbilityBar());
    }

    /// <summary>
    /// Waits one frame, so that AbilitiesUI has filled its tables in its own Start. The other
    /// player's hidden pick stays a placeholder.
    /// </summary>
    IEnumerator SpawnAbilityBar()
    {
        yield return null;
        AbilitiesUI bar = GetComponentInChildren<AbilitiesUI>();
        AbilityPrefs picks = bar.GetComponent<AbilityPrefs>();
        if (photonView.isMine)
            bar.SpawnButtons();
        else
            bar.SpawnEnemyButtons(GlobalFunctions.ResolveAbilityToID(picks.normalPicked[0]), GlobalFunctions.ResolveAbilityToID(picks.normalPicked[1]));
    }

    /// <summary>
    /// Moves the sender's piece on its turn, if the square is among the piece's moves; then the
    /// board and the piece's pos follow it and the turn passes.
    /// </summary>
    [PunRPC]
    public void PRPC_MoveVeritaMan(Vector2 from, Vector2 to)
    {
        Board board = GameObject.Find("Board").GetComponent<Board>();
        VeritaMen veritaMan = board.veritaMenOnBoard[(int)from.x, (int)from.y];
        if (!veritaMan || veritaMan.team != clientTeam || board.currentTurn != clientTeam)
            return;

        veritaMan.PossibleMoves();
        if (!veritaMan.MoveVeritaMan(to))
            return;

        board.veritaMenOnBoard[(int)from.x, (int)from.y] = null;
        board.veritaMenOnBoard[(int)to.x, (int)to.y] = veritaMan;
        veritaMan.pos = to;
        board.SwitchTurn(false);
    }

    [PunRPC]
    public void PRPC_ExecuteCanonDefender()
    {
        GameObject.Find("SpecialAbilitiesManager").GetComponent<CanonDefender>().ExecuteAbility(photonView.viewID);
    }
}
