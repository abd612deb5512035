/*
 * Body payload carrying a single bool ownFirstUse field and nothing else.
 */
namespace ClientCommon.CommandBody
{
	public class CreateShiningOrichalcumCommandBody : Body
	{
		public bool ownFirstUse;
	}
}
