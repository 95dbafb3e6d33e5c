using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 7 by 7 board, indexed [x, y] like a piece's pos, and whose turn it is. Lives on the "Board"
/// object beside RespawnManager and AudioNetworking.
/// </summary>
public class Board : MonoBehaviour
{
    public Team currentTurn = Team.BLUE;
    public Hashtable photonViewID_clientTeam = new Hashtable();
    public VeritaMen[,] veritaMenOnBoard = new VeritaMen[7, 7];
    public Hashtable fortifiedSqaures = new Hashtable() { { Team.BLUE, new Vector2(-1, -1) }, { Team.RED, new Vector2(-1, -1) } };
    public Hashtable stonePiecesOfTeam = new Hashtable() { { Team.BLUE, false }, { Team.RED, false } };

    void Start()
    {
        foreach (VeritaMen veritaMan in FindObjectsOfType<VeritaMen>())
            veritaMenOnBoard[(int)veritaMan.pos.x, (int)veritaMan.pos.y] = veritaMan;
        foreach (Abilities ability in FindObjectsOfType<Abilities>())
            ability.StartOnBoardLoad();
        foreach (Bulldozer bulldozer in FindObjectsOfType<Bulldozer>())
            bulldozer.AssignMovePathAndDeathSquares();
    }

    /// <summary>
    /// Gives the turn to the other team: its turn counter goes up, its cooldowns count down one turn
    /// (1 becomes -1, ready), its ability bar shows them and flashes the ready ones, and its
    /// bulldozers advance. No caller passes true.
    /// </summary>
    public void SwitchTurn(bool special)
    {
        TurnManager turnManager = GameObject.Find("TurnManager").GetComponent<TurnManager>();
        Tracker tracker = FindObjectOfType<Tracker>();
        List<int> cooldowns;
        if (currentTurn == Team.BLUE)
        {
            currentTurn = Team.RED;
            turnManager.redTurn++;
            cooldowns = tracker.redAbilitiesCooldown;
        }
        else
        {
            currentTurn = Team.BLUE;
            turnManager.blueTurn++;
            cooldowns = tracker.blueAbilitiesCooldown;
        }

        for (int i = 0; i < cooldowns.Count; i++)
        {
            if (cooldowns[i] == 1)
                cooldowns[i] = -1;
            else if (cooldowns[i] > 1)
                cooldowns[i]--;
        }
        tracker.ShowCooldownsOfTeam(currentTurn, true);

        foreach (Bulldozer bulldozer in FindObjectsOfType<Bulldozer>())
        {
            if (bulldozer.team == currentTurn)
                bulldozer.SpecialMoveBulldozer();
        }
    }

    public void InvokeDeactivateSpecialEffectsInXSeconds(float seconds)
    {
        StartCoroutine(DeactivateSpecialEffects(seconds));
    }

    IEnumerator DeactivateSpecialEffects(float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        foreach (Transform effect in transform.Find("SpecialEffects/DeathSplatter"))
            effect.gameObject.SetActive(false);
    }
}
