/*
 * Body payload carrying an int array named friendAccountHeroIds.
 */
namespace ClientCommon.CommandBody
{
	public class FriendAddRecommendCommandBody : Body
	{
		public int[] friendAccountHeroIds;
	}
}
