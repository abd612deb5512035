/*
 * Carries an int array, entryIds; the type itself puts no limit on its length or duplicates.
 */
namespace ClientCommon.CommandBody
{
	public class LastTaskRewardDiaAccomplishedCommandBody : Body
	{
		public int[] entryIds;
	}
}
