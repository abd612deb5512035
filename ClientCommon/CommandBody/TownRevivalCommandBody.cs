/*
 * Declares no fields; town revival carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TownRevivalCommandBody : Body
	{
	}
}
