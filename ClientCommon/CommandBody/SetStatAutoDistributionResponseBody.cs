/*
 * Declares no fields; the auto distribution reply carries no data.
 */
namespace ClientCommon.CommandBody
{
	public class SetStatAutoDistributionResponseBody : Body
	{
	}
}
