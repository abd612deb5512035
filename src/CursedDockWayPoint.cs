/// <summary>
/// One way point of the Cursed Dock route, with its number and a position stored as three separate
/// floats.
/// </summary>
public class CursedDockWayPoint
{
	public CursedDockWayPoint(int nWayPointNo
	                    , float fXPosition
	                    , float fYPosition
	                    , float fZPosition)
	{
		WayPointNo				= nWayPointNo;
		XPosition				= fXPosition;	
		YPosition				= fYPosition;	
		ZPosition				= fZPosition;	
	}
	
	#region Property
	public int WayPointNo {get; private set;}	
	public float XPosition {get; private set;}
	public float YPosition {get; private set;}	
	public float ZPosition {get; private set;}		
	#endregion Property
}
