/*
 * Body payload carrying a single bool field named visible.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeVisibilityChangeCommandBody : Body
	{
		public bool visible;
	}
}
