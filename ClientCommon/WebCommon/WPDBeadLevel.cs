/*
 * Plain class with a bead id, a name, a nameKey, a rank id, level, exp, grade, requiredExp, an
 * attribute id and a float value.
 */
namespace WebCommon
{
	public class WPDBeadLevel
	{
		public int beadId;
		public string name;
		public string nameKey;
		public int beadRankId;
		public int level;
		public int exp;
		public int grade;
		public int requiredExp;
		public int attrId;
		public float value;
	}
}
