/*
 * Body payload carrying a single long field named instanceId.
 */
namespace ClientCommon.CommandBody
{
	public class FallenCityEnterCommandBody : Body
	{
		public long instanceId;
	}
}
