/*
 * Carries one int, buffId, naming the buff the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class GuildOwnBuffLevelUpCommandBody : Body
	{
		public int buffId;
	}
}
