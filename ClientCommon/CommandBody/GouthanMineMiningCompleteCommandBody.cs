/*
 * Carries one long, mineralInstanceId, naming the mineral instance the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class GouthanMineMiningCompleteCommandBody : Body
	{
		public long mineralInstanceId;
	}
}
