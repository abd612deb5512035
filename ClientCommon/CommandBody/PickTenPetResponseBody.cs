/*
 * Returns dia, pick point totals and the array of pets added.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickTenPetResponseBody : Body
	{
		public int dia;
		public int pickPoint;
		public PDAccountHeroPetEx[] addedPets;
	}
}
