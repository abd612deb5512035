/*
 * Command body carrying one int, turn.
 */
namespace ClientCommon.CommandBody
{
	public class ActualTrainingEnterCommandBody : Body
	{
		public int turn;
	}
}
