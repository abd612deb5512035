/*
 * Trophy selection given as trophy, switch and switch entry ids.
 */
namespace ClientCommon.PacketData
{
	public class PDAchieveTrophy
	{
		public int trophyId;
		public int trophySwitchId;
		public int trophySwitchEntryId;
	}
}
