/*
 * Body payload carrying a single int field named heart.
 */
namespace ClientCommon.CommandBody
{
	public class DisassemblePetResponseBody : Body
	{
		public int heart;
	}
}
