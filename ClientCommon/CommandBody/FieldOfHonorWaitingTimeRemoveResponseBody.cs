/*
 * Body payload carrying a single int dia field, nothing more.
 */
namespace ClientCommon.CommandBody
{
	public class FieldOfHonorWaitingTimeRemoveResponseBody : Body
	{
		public int dia;
	}
}
