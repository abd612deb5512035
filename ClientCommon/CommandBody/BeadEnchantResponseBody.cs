/*
 * Response holding two ints, level and exp.
 */
namespace ClientCommon.CommandBody
{
	public class BeadEnchantResponseBody : Body
	{
		public int level;
		public int exp;
	}
}
