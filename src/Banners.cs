using System;

/// <summary>
/// A banner for display; the start and end times are kept as raw strings and the caller must parse
/// them.
/// </summary>
public class Banners
{
    public Banners(string sBannerId, String sStartTime, String sEndTime, int nSortNo, int nMaxRepetitionCount, int nDailyRepetitionCount, string sImageUrl)
    {
        BannerId = sBannerId;
        StartTime = sStartTime;
        EndTime = sEndTime;
        SortNo = nSortNo;
        MaxRepetitionCount = nMaxRepetitionCount;
        DailyRepetitionCount = nDailyRepetitionCount;
        ImageUrl = sImageUrl;
    }

    /// <summary>
    /// 배너ID(Read Only)
    /// </summary>
    public string BannerId { get; set; }

    /// <summary>
    /// 시작시간(Read Only)
    /// </summary>
    public String StartTime { get; set; }

    /// <summary>
    /// 종료시간(Read Only)
    /// </summary>
    public String EndTime { get; set; }

    /// <summary>
    /// 출력순서(Read Only)
    /// </summary>
    public int SortNo { get; set; }

    /// <summary>
    /// 최대출현횟수(Read Only)
    /// </summary>
    public int MaxRepetitionCount { get; set; }

    /// <summary>
    /// 일일출현횟수(Read Only)
    /// </summary>
    public int DailyRepetitionCount { get; set; }

    /// <summary>
    /// 이미지URL(Read Only)
    /// </summary>
    public string ImageUrl { get; set; }
}
