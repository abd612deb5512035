/*
 * Carries an int array, entryIds, the same field the dia variant uses.
 */
namespace ClientCommon.CommandBody
{
	public class LastTaskRewardGoldAccomplishedCommandBody : Body
	{
		public int[] entryIds;
	}
}
