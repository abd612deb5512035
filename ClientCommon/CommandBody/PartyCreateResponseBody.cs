/*
 * Holds the new party's long instance id, its auto-accept flag and distribution type.
 */
namespace ClientCommon.CommandBody
{
	public class PartyCreateResponseBody : Body
	{
		public long instanceId;
		public bool autoAccept;
		public int distributionType;
	}
}
