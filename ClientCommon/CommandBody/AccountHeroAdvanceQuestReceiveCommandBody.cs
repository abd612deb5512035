/*
 * Command body carrying one int, advanceQuestId.
 */
namespace ClientCommon.CommandBody
{
	public class AccountHeroAdvanceQuestReceiveCommandBody : Body
	{
		public int advanceQuestId;
	}
}
