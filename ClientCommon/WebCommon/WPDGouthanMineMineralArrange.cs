/*
 * Places a mineral in a mine by arrangeId, with x, y and z position floats and x, y and z rotation
 * floats.
 */
namespace WebCommon
{
	public class WPDGouthanMineMineralArrange
	{
		public int mineId;
		public int arrangeId;
		public int mineralId;
		public float xPosition;
		public float yPosition;
		public float zPosition;
		public float xRotation;
		public float yRotation;
		public float zRotation;
	}
}
