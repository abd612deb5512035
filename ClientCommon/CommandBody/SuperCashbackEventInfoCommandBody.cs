/*
 * Declares no fields; the super cashback event info takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SuperCashbackEventInfoCommandBody : Body
	{
	}
}
