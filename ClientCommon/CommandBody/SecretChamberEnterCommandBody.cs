/*
 * Names the secret chamber to enter by its long instance id.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberEnterCommandBody : Body
	{
		public long instanceId;
	}
}
