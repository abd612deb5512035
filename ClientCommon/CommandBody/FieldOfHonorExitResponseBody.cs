/*
 * Body payload carrying one int, continentId, as its sole field.
 */
namespace ClientCommon.CommandBody
{
	public class FieldOfHonorExitResponseBody : Body
	{
		public int continentId;
	}
}
