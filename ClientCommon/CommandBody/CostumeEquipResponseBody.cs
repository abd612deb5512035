/*
 * Body payload carrying a single bool, visible, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeEquipResponseBody : Body
	{
		public bool visible;
	}
}
