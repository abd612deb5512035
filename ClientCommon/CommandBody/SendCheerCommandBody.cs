/*
 * Carries the int account hero id of the one cheered.
 */
namespace ClientCommon.CommandBody
{
	public class SendCheerCommandBody : Body
	{
		public int accountHeroId;
	}
}
