/*
 * Achievement event body with own dia, achieve point and an array of entry ids.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBAchieveAccomplishedEventBody : Body
	{
		public int ownDia;
		public int achievePoint;
		public int[] entries;
	}
}
