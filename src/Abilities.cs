using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;


public class Abilities : Photon.MonoBehaviour {
    public Board board;
    public Team currentTeam;
    public bool isPicked;
    public TurnManager turnManager;
    public Tracker tracker;

    public AbilityType thisAbilityType;

    // Use this for initialization
    public void StartOnBoardLoad () {
        board = GameObject.Find("Board").GetComponent<Board>();
        turnManager = GameObject.Find("TurnManager").GetComponent<TurnManager>();
        tracker = gameObject.GetComponent<Tracker>();
    }

    /// <summary>
    /// Only the team whose turn it is can use an ability, and only while that team's cooldown slot
    /// for it holds -1.
    /// </summary>
    public bool IsReadyToUse(Team theTeam)
    {
        if (theTeam != board.currentTurn) //this is important so that your ui buttons does not allow you to instantly use abilities on your enemy's turn before it's yet actually your turn.
        {
            return false;
        }

        if (theTeam == Team.BLUE)
        {
            // Ability IDs start at 1, so the cooldown list is indexed by ID minus 1; -1 marks a
            // ready ability and any other value is turns left.
            if (tracker.blueAbilitiesCooldown[GlobalFunctions.ResolveAbilityToID(thisAbilityType) - 1] != -1)
            {
                return false;
            }
        }
        else
        {
            if (tracker.redAbilitiesCooldown[GlobalFunctions.ResolveAbilityToID(thisAbilityType) - 1] != -1)
            {
                return false;
            }
        }
        
        return true;
    }

    public virtual void ShowErrorToPlayer()
    {
        
    }

    public virtual void InterruptReset()
    {
        
    }
	
}
