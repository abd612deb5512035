/// <summary>
/// Maps a costume series to a costume and a display costume; unlike its neighbours, all three
/// properties are publicly settable.
/// </summary>
public class CostumeSeries
{    
	public CostumeSeries(int costumeSeriesId, int costumeId, int nDisplayCostumeId)
	{
		CostumeSeriesId = costumeSeriesId;
		
		CostumeId = costumeId;
		
		DisplayCostumeId = nDisplayCostumeId;
	}
	
	#region Property
	public int CostumeSeriesId {get; set; }

	public int CostumeId {get; set; }

	public int DisplayCostumeId {get; set; }
	#endregion Property
}
