/*
 * Dropped object with type, gold, item and eq_ gear fields, position and owner.
 */
namespace ClientCommon.PacketData
{
	public class PDDropObject
	{
		public int type;
		public int gold;
		public int itemId;
		public int eq_gearId;
		public int eq_grade;
		public long id;
		public PDVector3 position;
		public int ownerId;
	}
}
