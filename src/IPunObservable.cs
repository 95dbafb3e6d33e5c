/// <summary>
/// Implemented by scripts that write and read their state through a PhotonView.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Writes when stream.isWriting on the owner. Elsewhere, read values back in the same order
    /// they were written.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
