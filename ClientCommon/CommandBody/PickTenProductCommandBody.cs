/*
 * Carries the single int category id used for the ten-product pick.
 */
namespace ClientCommon.CommandBody
{
	public class PickTenProductCommandBody : Body
	{
		public int categoryId;
	}
}
