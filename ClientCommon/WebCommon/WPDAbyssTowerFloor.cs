/*
 * Plain class that describes one floor: scene name, gold, star essence and item rewards for clear
 * and sweep, start and spawn coordinates, spawn radius and recommendPower.
 */
namespace WebCommon
{
	public class WPDAbyssTowerFloor
	{
		public int floor;
		public string sceneName;
		public int clearOwnGold;
		public int clearStarEssense;
		public int sweepOwnGold;
		public int sweepStarEssense;
		/// <summary>
		/// Start and spawn points are stored as separate float X, Y and Z fields rather than as a
		/// vector type.
		/// </summary>
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float spawnXPosition;
		public float spawnYPosition;
		public float spawnZPosition;
		public float spawnRadius;
		public int clearItemId;
		public int clearItemCount;
		public int sweepItemId;
		public int sweepItemCount;
		public int recommendPower;
	}
}
