/// <summary>
/// Banner entry whose fields are all publicly settable. StartTime and EndTime are kept as raw
/// strings and are not parsed here, so any date handling happens wherever they are read.
/// </summary>
public class StoreBanners
{
    public StoreBanners(string sBannerId, string sStartTime, string sEndTime, int nSortNo, int nMaxRepetitionCount, int nDailyRepetitionCount, string sImageUrl)
    {
        BannerId = sBannerId;
        StartTime = sStartTime;
        EndTime = sEndTime;
        SortNo = nSortNo;
        MaxRepetitionCount = nMaxRepetitionCount;
        DailyRepetitionCount = nDailyRepetitionCount;
        ImageUrl = sImageUrl;
    }

    public string BannerId { get; set; }
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public int SortNo { get; set; }
    public int MaxRepetitionCount { get; set; }
    public int DailyRepetitionCount { get; set; }
    public string ImageUrl { get; set; }
}
