/*
 * Body payload with two int fields named heart and dia.
 */
namespace ClientCommon.CommandBody
{
	public class DisassemblePetDiaResponseBody : Body
	{
		public int heart;
		public int dia;
	}
}
