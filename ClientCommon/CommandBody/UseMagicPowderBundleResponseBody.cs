/*
 * Returns magicPowder as long, the response's only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseMagicPowderBundleResponseBody : Body
	{
		public long magicPowder;
	}
}
