/*
 * Continent configuration with fields only. It holds an id, a type and name key, and level bounds.
 * A start point and a boss spawn point are each stored as separate x, y and z floats. The
 * remaining fields cover boss settings, a pkEnabled flag, and an essence exchange reset cost.
 */
namespace WebCommon
{
	public class WPDContinent
	{
		public int continentId;
		public int continentType;
		public string name;
		public string nameKey;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int enterRequiredMainChapterId;
		public int locationId;
		public int minLevel;
		public int maxLevel;
		public int bossMonsterId;
		public float spawnXPosition;
		public float spawnYPosition;
		public float spawnZPosition;
		public float bossMoveRadius;
		public int recommendPower;
		public int bossTargetingInterval;
		public bool pkEnabled;
		public int essenceExchangeResetUnOwnDia;
		public int townRevivalContinentType;
	}
}
