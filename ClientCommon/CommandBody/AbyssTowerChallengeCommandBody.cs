/*
 * Command body carrying a single int, targetFloor.
 */
namespace ClientCommon.CommandBody
{
	public class AbyssTowerChallengeCommandBody : Body
	{
		public int targetFloor;
	}
}
