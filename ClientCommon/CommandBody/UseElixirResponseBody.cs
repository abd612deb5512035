/*
 * Returns remainingTime as a float, the response's only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseElixirResponseBody : Body
	{
		public float remainingTime;
	}
}
