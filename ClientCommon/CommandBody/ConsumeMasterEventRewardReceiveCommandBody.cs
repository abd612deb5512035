/*
 * Body payload with one int, ranking, as its sole field.
 */
namespace ClientCommon.CommandBody
{
	public class ConsumeMasterEventRewardReceiveCommandBody : Body
	{
		public int ranking;
	}
}
