namespace WebCommon
{
	/// <summary>
	/// Int stats and costs for each pet and level; moveSpeed is the only float.
	/// </summary>
	public class WPDPetLevel
	{
		public int petId;
		public int level;
		public int requiredHeart;
		public int physicalOffense;
		public int magicalOffense;
		public int physicalDefense;
		public int magicalDefense;
		public int accuracy;
		public int maxHp;
		public float moveSpeed;
		public int dodge;
		public int addDamage;
		public int hpPerHit;
		public int hpAmp;
		/// <summary>
		/// The record ends with three disassembly ints: disassembleHeart and two values prefixed
		/// with quality.
		/// </summary>
		public int disassembleHeart;
		public int qualityDisassembleUnOwnDia;
		public int qualityDisassembleHeart;
	}
}
