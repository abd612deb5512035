/*
 * Returns the changed inventory slot, a DateTime, the player's hero and the dungeon's monsters.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class StoryDungeonPlayResponseBody : Body
	{
		public PDInventorySlot changedInventorySlot;
		public DateTime date;
		public PDAccountHero myAccountHero;
		/// <summary>
		/// Monsters come as a whole array here, unlike the single monster in portal exit replies.
		/// </summary>
		public PDMonsterInstance[] monsters;
	}
}
