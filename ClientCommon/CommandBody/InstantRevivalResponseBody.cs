/*
 * Holds hp, invincibility time remaining, a PDVector3 position, rotationY and a DateTime stamp.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class InstantRevivalResponseBody : Body
	{
		public int hp;
		public float revivalInvincibilityRemainingTime;
		public PDVector3 position;
		public float rotationY;
		public DateTime date;
	}
}
