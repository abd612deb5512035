/*
 * Body payload carrying one int, id, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeEnchantCommandBody : Body
	{
		public int id;
	}
}
