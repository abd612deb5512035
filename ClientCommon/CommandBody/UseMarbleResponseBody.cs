/*
 * Returns the four stats agility, strength, intelligence and stamina.
 */
namespace ClientCommon.CommandBody
{
	public class UseMarbleResponseBody : Body
	{
		public int agility;
		public int strength;
		public int intelligence;
		public int stamina;
	}
}
