/*
 * Returns the revival result: changed slots, hp, position, rotation, dia used and invincibility
 * time.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TournamentArenaFinalRevivalResponseBody : Body
	{
		/// <summary>
		/// Despite its singular name, changedInventorySlot is declared as an array.
		/// </summary>
		public PDInventorySlot[] changedInventorySlot;
		public int hp;
		public PDVector3 position;
		public float rotationY;
		public int usedDia;
		/// <summary>
		/// Remaining invincibility time is a float, unlike the int hp and usedDia.
		/// </summary>
		public float revivalInvincibilityRemainingTime;
	}
}
