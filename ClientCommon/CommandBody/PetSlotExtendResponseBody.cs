/*
 * Returns a single int dia value after the pet slot extension.
 */
namespace ClientCommon.CommandBody
{
	public class PetSlotExtendResponseBody : Body
	{
		public int dia;
	}
}
