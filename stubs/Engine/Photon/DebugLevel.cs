// Stands in for the Photon client library (ExitGames.Client.Photon): level of a DebugReturn message.
namespace ExitGames.Client.Photon
{
	public enum DebugLevel : byte
	{
		OFF = 0,
		ERROR = 1,
		WARNING = 2,
		INFO = 3,
		ALL = 5,
	}
}
