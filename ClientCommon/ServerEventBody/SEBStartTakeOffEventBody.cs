/*
 * Body subclass with a float moveSpeed and an account hero id.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBStartTakeOffEventBody : Body
	{
		public float moveSpeed;
		public int accountHeroId;
	}
}
