using System;

namespace ClientCommon.PacketData
{
	public class PDAccountHeroPetEx
	{
		public int inventorySlotNo;
		public int pickWarehouseSlotNo;
		public int petId;
		public bool owned;
		public Guid accountHeroPetId;
		public int level;
		public int optDodge;
		public int optDamageReflection;
		public int optHPAmp;
		public int optHpPerHit;
		public int optAddDamage;
		public int optDamageReduction;
		public int optMaxHP;
		public int optAccuracy;
		public int optPhysicalOffenseAmp;
		public int optMagicalOffenseAmp;
		public int optPhysicalDefenseAmp;
		public int optMagicalDefenseAmp;
	}
}
