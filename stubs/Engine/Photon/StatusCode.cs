// Stands in for the Photon client library (ExitGames.Client.Photon): connection status reported to the listener.
namespace ExitGames.Client.Photon
{
	public enum StatusCode
	{
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		DisconnectByServer = 1041,
	}
}
