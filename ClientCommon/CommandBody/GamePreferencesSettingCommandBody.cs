/*
 * Body payload of four bool flags, one for each kind of refused request.
 */
namespace ClientCommon.CommandBody
{
	public class GamePreferencesSettingCommandBody : Body
	{
		public bool partyInviteRefused;
		public bool whisperRefused;
		public bool tradeRequestRefused;
		public bool dualRequestRefused;
	}
}
