/*
 * Abnormal state end for a hero, with the long abnormal state instance id.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBHeroAbnormalStateFinishedEventBody : Body
	{
		public int accountHeroId;
		public long abnormalStateInstanceId;
	}
}
