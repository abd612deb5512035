/*
 * Holds a single float, disbandRemainingTime, which is zero when left unset.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDisbandResponseBody : Body
	{
		public float disbandRemainingTime;
	}
}
