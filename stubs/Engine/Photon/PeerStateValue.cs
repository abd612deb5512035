// Stands in for the Photon client library (ExitGames.Client.Photon): the state of a PhotonPeer's connection.
namespace ExitGames.Client.Photon
{
	public enum PeerStateValue : byte
	{
		Disconnected = 0,
		Connecting = 1,
		Connected = 3,
		Disconnecting = 4,
	}
}
