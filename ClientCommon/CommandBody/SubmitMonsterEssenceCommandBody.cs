/*
 * Carries the int continent id the monster essence is submitted for.
 */
namespace ClientCommon.CommandBody
{
	public class SubmitMonsterEssenceCommandBody : Body
	{
		public int continentId;
	}
}
