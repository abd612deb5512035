/*
 * Body payload carrying one int, id, as its sole field.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeEquipCommandBody : Body
	{
		public int id;
	}
}
