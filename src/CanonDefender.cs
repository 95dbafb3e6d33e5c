/*
 * Runs the canon defender ability, which removes one randomly chosen enemy piece standing in a
 * region of the board. ExecuteAbility first checks that it is the caller's turn and the ability is
 * off cooldown, then that the team picked this ability, then that a target exists. If any check
 * fails, it returns with nothing changed. On success it plays a sound, destroys the piece over the
 * network, starts the cooldown and ends the turn.
 */
using System.Linq;
using UnityEngine.Networking;
using System.Collections.Generic;
using UnityEngine;

public class CanonDefender : Abilities {

    /// <summary>
    /// Loop counters kept as fields; they carry no state between calls.
    /// </summary>
    int i, j;

    List<int[]> veritaMenToKill;
    NetworkConnection currentClientConnection;

    public void ExecuteAbility(int viewIDOfPlayerController)
    {
        // The PhotonView ID of the requesting player's controller selects the acting team.
        currentTeam = (Team)board.photonViewID_clientTeam[viewIDOfPlayerController];

        if (!IsReadyToUse(currentTeam))
        {
            return;
        }

        if (currentTeam == Team.BLUE)
        {
            isPicked = (bool)gameObject.GetComponent<Tracker>().bluePickedAbilities[AbilityType.CANONDEFENDER];
        }
        else
        {
            isPicked = (bool)gameObject.GetComponent<Tracker>().redPickedAbilities[AbilityType.CANONDEFENDER];
        }
        
        if(!isPicked)
        {
            return;
        }

        veritaMenToKill = new List<int[]>();

        for (i = 0; i < 7; i++)
        {
            for (j = 0; j < 7; j++)
            {
                // Empty or destroyed slots fail Unity's object test and are skipped. The region
                // test uses the piece's own pos.
                if (board.veritaMenOnBoard[i, j] && board.veritaMenOnBoard[i, j].team != currentTeam)
                {
                    if(currentTeam == Team.BLUE)
                    { 
                        // Blue targets pieces whose x + y is 7 or more, and red targets those at 5
                        // or less; a piece whose sum is 6, such as one at (3, 3), is in neither
                        // region.
                        if (((int)board.veritaMenOnBoard[i, j].pos.x + (int)board.veritaMenOnBoard[i, j].pos.y) >= 7)
                        {
                            veritaMenToKill.Add(new int[] { i, j });
                        }
                    }
                    else
                    {
                        if (((int)board.veritaMenOnBoard[i, j].pos.x + (int)board.veritaMenOnBoard[i, j].pos.y) <= 5)
                        {
                            veritaMenToKill.Add(new int[] { i, j });
                        }
                    }
                }
            }
        }

        if(veritaMenToKill.Count < 1)
        {
            return;
        }

        board.gameObject.GetComponent<AudioNetworking>().CallPRPCPlaySound("canon_audio");

        // The int overload of Random.Range excludes its maximum, so with 3 targets it returns 1 to
        // 3, and subtracting 1 gives a list index of 0 to 2.
        int thePickOfRandom = Random.Range(1, veritaMenToKill.Count + 1);

        if(board.veritaMenOnBoard[veritaMenToKill[thePickOfRandom-1][0], veritaMenToKill[thePickOfRandom - 1][1]].gameObject.GetComponent<Bulldozer>()) //if the ability hits a bulldozer
        {
            if(currentTeam == Team.BLUE)
            {
                // Siege values are reset for the team that owns the bulldozer, which is the
                // opponent of the caster.
                FindObjectOfType<WallManager>().ResetSiegeValues(Team.RED);
            }
            else
            {
                FindObjectOfType<WallManager>().ResetSiegeValues(Team.BLUE);
            }
            board.veritaMenOnBoard[veritaMenToKill[thePickOfRandom - 1][0], veritaMenToKill[thePickOfRandom - 1][1]].gameObject.GetComponent<Bulldozer>().toBeDestroyedInCurrentFrame = true;  //have to do this before Photon.Destroy. Otherwise the bulldozer's OnDisable is never called and as a result the current team's siege values remain incorrect. 
        }

        PhotonNetwork.Destroy(board.veritaMenOnBoard[veritaMenToKill[thePickOfRandom - 1][0], veritaMenToKill[thePickOfRandom - 1][1]].gameObject);
        // Clears the slot so later board scans do not find the destroyed piece.
        board.veritaMenOnBoard[veritaMenToKill[thePickOfRandom - 1][0], veritaMenToKill[thePickOfRandom - 1][1]] = null;

        veritaMenToKill = null;

        // The cooldown and the turn switch happen only after a piece has been removed.
        tracker.SetCooldownOfAbilityForTeam(thisAbilityType, currentTeam);

        board.SwitchTurn(false);
    }
}
