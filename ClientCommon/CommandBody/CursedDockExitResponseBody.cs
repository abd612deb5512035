/*
 * Body payload carrying one int, continentId, as its sole field.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockExitResponseBody : Body
	{
		public int continentId;
	}
}
