/*
 * Response holding two ints, dia and ownDia.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireConstellationStepResponseBody : Body
	{
		public int dia;
		public int ownDia;
	}
}
