/*
 * Body payload carrying a single int dia field and nothing else.
 */
namespace ClientCommon.CommandBody
{
	public class ExtendWarehouseSlotResponseBody : Body
	{
		public int dia;
	}
}
