/*
 * Holds a player's new server event state: the event window, the hero and VIP level that activated
 * it, the user's VIP level, and the days whose rewards were received.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 신서버 이벤트: 기간, 활성화한 영웅/VIP 레벨과 보상을 받은 날짜들
/// </summary>
public class NewServerEvent
{
    public NewServerEvent(int userVipLevel, DateTime? newServerEventStartDate, DateTime newServerEventEndDate, int activateAccountHeroId, int activateVipLevel, IEnumerable<int> newServerEventRewardReceiveDays)
    {
        UserVipLevel = userVipLevel;
        NewServerEventStartDate = newServerEventStartDate;
        NewServerEventEndDate = newServerEventEndDate;
        ActivateAccountHeroId = activateAccountHeroId;
        ActivateVipLevel = activateVipLevel;
        // Copies the days into a new list, so later changes to the caller's sequence do not show
        // here; a null argument throws ArgumentNullException.
        NewServerEventRewardReceiveDays = new List<int>(newServerEventRewardReceiveDays);
    }

    public int ActivateAccountHeroId { get; set; }
    public int ActivateVipLevel { get; set; }
    public DateTime NewServerEventEndDate { get; set; }
    public List<int> NewServerEventRewardReceiveDays { get; set; }
    /// <summary>
    /// Nullable, unlike the end date, so an event can carry an end date without a known start.
    /// </summary>
    public DateTime? NewServerEventStartDate { get; set; }
    public int UserVipLevel { get; set; }
}
