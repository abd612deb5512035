/// <summary>
/// Holds one entry of a continent's boss monster spawn schedule: continent id, schedule id and
/// spawn time, all set once by the constructor and read-only afterwards.
/// </summary>
public class ContinentBossMonsterSpawnSchedule
{
	public ContinentBossMonsterSpawnSchedule(int nContinentId
		                               , int nScheduleId
		                               , int nSpawnTime)	
	{
		this.ContinentId		= nContinentId;
		this.ScheduleId			= nScheduleId;
		this.SpawnTime			= nSpawnTime;		
	}
	
	#region Property
	public int ContinentId {get; private set;}	
	public int ScheduleId {get; private set;}
	public int SpawnTime {get; private set;}		
	#endregion Property	
}
