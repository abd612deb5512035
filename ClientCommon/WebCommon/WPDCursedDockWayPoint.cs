/*
 * Numbered waypoint given as separate x, y and z float coordinates.
 */
namespace WebCommon
{
	public class WPDCursedDockWayPoint
	{
		public int wayPointNo;
		public float xPosition;
		public float yPosition;
		public float zPosition;
	}
}
