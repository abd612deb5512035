namespace ClientCommon.PacketData
{
	public class PDAccountHeroBead
	{
		public int accountHeroBeadId;
		public int exp;
		public int beadLevel;
		public int beadId;
		public int beadRankId;
		public int slotNo;
	}
}
