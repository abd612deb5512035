/*
 * Returns dia and pick point totals plus the one pet that was added.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickPetResponseBody : Body
	{
		public int dia;
		public int pickPoint;
		public PDAccountHeroPetEx addedPet;
	}
}
