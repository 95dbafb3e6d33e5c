using UnityEngine;

/// <summary>
/// Plays a sound on every client: the call goes through the server, as SpriteManager's does.
/// </summary>
public class AudioNetworking : Photon.MonoBehaviour
{
    public void CallPRPCPlaySound(string soundName)
    {
        photonView.RPC("PRPC_PlaySound", PhotonTargets.AllViaServer, soundName);
    }

    [PunRPC]
    public void PRPC_PlaySound(string soundName)
    {
        AudioManager.instance.PlaySound(soundName);
    }
}
