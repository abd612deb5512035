/*
 * Carries one int satisfaction value for the review being registered.
 */
namespace ClientCommon.CommandBody
{
	public class ReviewRegisterCommandBody : Body
	{
		public int satisfaction;
	}
}
