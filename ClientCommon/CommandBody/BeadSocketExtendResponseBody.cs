/*
 * Response holding one int, dia.
 */
namespace ClientCommon.CommandBody
{
	public class BeadSocketExtendResponseBody : Body
	{
		public int dia;
	}
}
