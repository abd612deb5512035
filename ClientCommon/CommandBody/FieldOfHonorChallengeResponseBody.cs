/*
 * Body payload with the target PDAccountHero plus int dia and hp fields.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FieldOfHonorChallengeResponseBody : Body
	{
		public PDAccountHero targetAccountHero;
		public int dia;
		public int hp;
	}
}
