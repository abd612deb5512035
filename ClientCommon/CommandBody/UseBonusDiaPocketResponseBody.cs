/*
 * Returns a single int dia value as the only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseBonusDiaPocketResponseBody : Body
	{
		public int dia;
	}
}
