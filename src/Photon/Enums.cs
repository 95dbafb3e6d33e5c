using System;

#if ENABLED_PUN_SERIALIZATION_WHOLE_NAMESPACE
using Photon;
#endif


[Flags]
public enum PropertyTypeFlag : byte
{
    None = 0x00,
    Game = 0x01,
    Actor = 0x02,
    GameAndActor = Game | Actor,
}

/// <summary>
/// This enum is used in PhotonNetwork.RaiseEvent to define the target players of an event.
/// </summary>
public enum ReceiverGroup : byte
{
    /// <summary>
    /// Default value (not sent). Anyone else gets my event.
    /// </summary>
    Others,

    /// <summary>
    /// Everyone in the current room (including this peer) will get this event.
    /// </summary>
    All,

    /// <summary>
    /// The server sends this event only to the actor with the lowest actorNumber.
    /// The "master" client does not have special rights, but is the one who is in this room the longest time.
    /// </summary>
    MasterClient,
}

/// <summary>
/// Defines how a PhotonView synchronizes its observed state.
/// </summary>
public enum ViewSynchronization : int
{
    Off = 0,

    ReliableDeltaCompressed = 1,

    Unreliable = 2,

    UnreliableOnChange = 3,
}

/// <summary>
/// Ownership option decides if and who can take over a PhotonView's ownership.
/// </summary>
/// <remarks>
/// By default, joining players can request ownership of a PhotonView, which makes sense in cooperative games.
/// In games where each player only controls his own objects, a change of ownership is often not desired.
/// </remarks>
public enum OwnershipOption
{
    /// <summary>
    /// Ownership is fixed. Instantiated objects stick with their creator, scene objects always belong to the Master Client.
    /// </summary>
    Fixed,

    /// <summary>
    /// Ownership can be taken away from the current owner who can't object.
    /// </summary>
    Takeover,

    /// <summary>
    /// Ownership can be requested with PhotonView.RequestOwnership but the current owner might object (veto).
    /// </summary>
    Request,
}

#if ENABLED_PUN_SERIALIZATION_WHOLE_NAMESPACE
namespace Photon
#else
namespace ExitGames.Client.GUI
#endif
{

    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}
