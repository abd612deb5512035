// Stands in for the Photon client library (ExitGames.Client.Photon): transport of a PhotonPeer (this stand-in always uses TCP).
namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte
	{
		Udp = 0,
		Tcp = 1,
	}
}
