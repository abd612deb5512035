/*
 * Holds an int heart, an owned flag, and an int level.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpPetResponseBody : Body
	{
		public int heart;
		public bool owned;
		public int level;
	}
}
