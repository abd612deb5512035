/*
 * One main quest reward with a type, gear, item and pet ids with a count, plus PDGearInstance and
 * PDPetInstance objects.
 */
namespace ClientCommon.PacketData
{
	public class PDMainQuestReward
	{
		public PDGearInstance gearInstance;
		public PDPetInstance petInstance;
		public int mainQuestId;
		public int id;
		public int type;
		public int gearId;
		public int itemId;
		public int count;
		public int petId;
	}
}
