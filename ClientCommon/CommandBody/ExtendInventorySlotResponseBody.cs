/*
 * Body payload carrying a single int field named dia.
 */
namespace ClientCommon.CommandBody
{
	public class ExtendInventorySlotResponseBody : Body
	{
		public int dia;
	}
}
