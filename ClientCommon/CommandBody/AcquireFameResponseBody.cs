/*
 * Response holding fameId and a fameTitleKey string, which may be null.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireFameResponseBody : Body
	{
		public int fameId;
		public string fameTitleKey;
	}
}
