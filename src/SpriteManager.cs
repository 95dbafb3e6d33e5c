/*
 * Chooses a piece's sprite from its permanent state and two temporary flags, and keeps that choice
 * the same on every client. CallPRPCUpdateSprites reads the VeritaMen component on the same
 * object. It reduces the temp-state list to stone and turn-glow flags, turns the permanent state
 * into an int ID and sends all three as an RPC. PRPC_UpdateSprite then runs on each client and
 * picks one of four sprites from the list for that permanent state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Each list is indexed the same way: 0 plain, 1 stone, 2 turn glow, 3 stone and turn glow. So
    /// each list needs at least four entries in that order.
    /// </summary>
    public List<Sprite> normalSprites;
    public List<Sprite> corruptedSprites;
    public List<Sprite> downgradedSprites;

    /**
     * Telling the server to call PRPC_UpdateSprites to update everything on all clients.
     */
    public void CallPRPCUpdateSprites()
    {
        bool isStone = false;
        bool isTurnGlow = false;
        // The state goes out as an int ID, and PRPC_UpdateSprite turns it back into a state on the
        // receiving side.
        int resolvedVeritaManStateID = GlobalFunctions.ResolveVeritaManStateToID(gameObject.GetComponent<VeritaMen>().permaState);
        List<VeritaManState> tempStates = gameObject.GetComponent<VeritaMen>().tempState;
        // An empty temp-state list leaves both flags false, which gives index 0. A repeated state
        // only sets its flag again.
        foreach (VeritaManState currentTempState in tempStates)
        {
            if (currentTempState == VeritaManState.STONE)
            {
                isStone = true;
            }
            if (currentTempState == VeritaManState.TURNGLOW)
            {
                isTurnGlow = true;
            }
        }
        // AllViaServer relays through the server, so the sender also gets the call and updates its
        // own sprite.
        gameObject.GetComponent<PhotonView>().RPC("PRPC_UpdateSprite", PhotonTargets.AllViaServer, resolvedVeritaManStateID, isStone, isTurnGlow);
    }
    
    /**
     * Function that changes the sprite of this object, including the permanent state and the temp state.
     */
    [PunRPC]
    public void PRPC_UpdateSprite(int stateID, bool isStone, bool isTurnGlow)
    {
        // This assumes the received ID resolves to a state.
        VeritaManState permaState = GlobalFunctions.ResovleIDToVeritaManState(stateID).Value;
        // calculate what sprite to return based on three variables
        if (permaState == VeritaManState.NORMAL)
        {
            if (!isStone && !isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = normalSprites[0];
            } else if (!isStone && isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = normalSprites[2];
            } else if (isStone && !isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = normalSprites[1];
            } else
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = normalSprites[3];
            }
        } else if (permaState == VeritaManState.DOWNGRADED)
        {
            if (!isStone && !isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = downgradedSprites[0];
            }
            else if (!isStone && isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = downgradedSprites[2];
            }
            else if (isStone && !isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = downgradedSprites[1];
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = downgradedSprites[3];
            }

        } else if (permaState == VeritaManState.CORRUPTED)
        {
            if (!isStone && !isTurnGlow)
            {
                Debug.Log(this.name);
                gameObject.GetComponent<SpriteRenderer>().sprite = corruptedSprites[0];
            }
            else if (!isStone && isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = corruptedSprites[2];
            }
            else if (isStone && !isTurnGlow)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = corruptedSprites[1];
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = corruptedSprites[3];
            }
        }
    }

}
