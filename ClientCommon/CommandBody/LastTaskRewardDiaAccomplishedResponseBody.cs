using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	/// <summary>
	/// Holds an int dia and a PDAccountHero value in accountHero.
	/// </summary>
	public class LastTaskRewardDiaAccomplishedResponseBody : Body
	{
		public int dia;
		public PDAccountHero accountHero;
	}
}
