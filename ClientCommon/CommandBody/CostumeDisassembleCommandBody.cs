/*
 * Body payload carrying one int, id, the only field it declares.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeDisassembleCommandBody : Body
	{
		public int id;
	}
}
