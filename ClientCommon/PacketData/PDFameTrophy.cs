/*
 * Fame trophy selection given as trophy, switch and switch entry ids.
 */
namespace ClientCommon.PacketData
{
	public class PDFameTrophy
	{
		public int trophyId;
		public int trophySwitchId;
		public int trophySwitchEntryId;
	}
}
