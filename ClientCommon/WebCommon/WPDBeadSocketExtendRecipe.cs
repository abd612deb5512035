/*
 * Pairs a socketId with an unOwnDia value and carries no behaviour.
 */
namespace WebCommon
{
	public class WPDBeadSocketExtendRecipe
	{
		public int socketId;
		public int unOwnDia;
	}
}
