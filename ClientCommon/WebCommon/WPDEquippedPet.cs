/*
 * Equipped pet record with a pet instance id, petId, level, owned flag and slotId. It also has
 * twelve integer fields prefixed opt_, from opt_dodge through opt_magicalDefenseAmp.
 */
namespace WebCommon
{
	public class WPDEquippedPet
	{
		public int accountHeroId;
		/// <summary>
		/// Unlike the integer accountHeroId above, this instance id is a string.
		/// </summary>
		public string accountHeroPetId;
		public int petId;
		public int level;
		public bool owned;
		public int opt_dodge;
		public int opt_damageReflex;
		public int opt_hpAmp;
		public int opt_hpPerHit;
		public int opt_addDamage;
		public int opt_damageReduction;
		public int opt_maxHp;
		public int opt_accuracy;
		public int opt_physicalOffenseAmp;
		public int opt_magicalOffenseAmp;
		public int opt_physicalDefenseAmp;
		public int opt_magicalDefenseAmp;
		public int slotId;
	}
}
