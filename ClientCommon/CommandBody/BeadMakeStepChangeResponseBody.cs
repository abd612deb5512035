/*
 * Response holding two ints, dia and beadMakeStepId.
 */
namespace ClientCommon.CommandBody
{
	public class BeadMakeStepChangeResponseBody : Body
	{
		public int dia;
		public int beadMakeStepId;
	}
}
