/*
 * Returns a single int fp value as the only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseFPPotionResponseBody : Body
	{
		public int fp;
	}
}
