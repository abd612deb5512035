/*
 * Returns a single int ownDia as the only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseOwnDiaPocketResponseBody : Body
	{
		public int ownDia;
	}
}
