/*
 * Carries the pick method and the pick category id, both as ints.
 */
namespace ClientCommon.CommandBody
{
	public class PickProductCommandBody : Body
	{
		public int pickMethod;
		public int pickCategoryId;
	}
}
