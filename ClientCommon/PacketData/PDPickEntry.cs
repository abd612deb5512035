namespace ClientCommon.PacketData
{
	public class PDPickEntry
	{
		public int type;
		public PDAccountHeroGearEx rewardGear;
		public int itemId;
	}
}
