/*
 * Body payload carrying a single int, mainQuestId, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class CompleteMainQuestCommandBody : Body
	{
		public int mainQuestId;
	}
}
