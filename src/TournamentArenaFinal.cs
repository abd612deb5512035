/*
 * Holds the settings of a tournament arena final and a list of winner buffs. Every setting keeps a
 * public setter, so it can be changed after construction. The buff list starts empty, and
 * ClearBuffEndTime zeroes the end time of each buff it holds.
 */
using System.Collections.Generic;

public class TournamentArenaFinal
{
    /// <summary>
    /// The start position is stored as doubles. The constructor adds nothing to the buff list.
    /// </summary>
    public TournamentArenaFinal(int cutOffRanking, double startXPosition, double startYPosition, double startZPosition, int startDelayTime, int limitTime, int resurrectionPopupTime, int resurrectionInvincibleTime, int pointPerKill, int winnerPoint, int winnerBuffDuration, int locationId, string sceneName, int resultPopupTime)
    {
        CutOffRanking = cutOffRanking;
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        StartDelayTime = startDelayTime;
        LimitTime = limitTime;
        ResurrectionPopupTime = resurrectionPopupTime;
        ResurrectionInvincibleTime = resurrectionInvincibleTime;
        PointPerKill = pointPerKill;
        WinnerPoint = winnerPoint;
        WinnerBuffDuration = winnerBuffDuration;
        LocationId = locationId;
        SceneName = sceneName;
        ResultPopupTime = resultPopupTime;
        TournamentArenaWinnerBuffList = new List<BaseBuff>();
    }

    public int CutOffRanking { get; set; }
    public double StartXPosition { get; set; }
    public double StartYPosition { get; set; }
    public double StartZPosition { get; set; }
    public int StartDelayTime { get; set; }
    public int LimitTime { get; set; }
    public int ResurrectionPopupTime { get; set; }
    public int ResurrectionInvincibleTime { get; set; }
    public int PointPerKill { get; set; }
    public int WinnerPoint { get; set; }
    public int WinnerBuffDuration { get; set; }
    public int LocationId { get; set; }
    public string SceneName { get; set; }
    public int ResultPopupTime { get; set; }
    public List<BaseBuff> TournamentArenaWinnerBuffList { get; private set; }

    /// <summary>
    /// Calls SetEndTime(0.0f) on each buff in order; an empty list does nothing.
    /// </summary>
    public void ClearBuffEndTime()
    {
        for (int i = 0; i < TournamentArenaWinnerBuffList.Count; ++i)
        {
            TournamentArenaWinnerBuffList[i].SetEndTime(0.0f);
        }
    }
}
