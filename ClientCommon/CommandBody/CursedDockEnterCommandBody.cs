/*
 * Body payload carrying a single long field named instanceId.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockEnterCommandBody : Body
	{
		public long instanceId;
	}
}
