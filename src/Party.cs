/*
 * Tracks the player's party: leader id, members, pending applications and distribution settings,
 * with lookups and changes keyed by account hero id.
 */
using System.Collections.Generic;

/// <summary>
/// 내 파티: 파티장, 파티원, 신청 목록과 분배 설정
/// </summary>
public class Party
{
    public Party(long instanceId)
    {
        InstanceId = instanceId;
    }

    public List<long> ApplicationList { get; set; } = new List<long>();
    public bool AutoAccept { get; set; }
    public int DistributeType { get; set; }
    public string DistributeTypeName { get; set; }
    /// <summary>
    /// Derived from the member list on every read, so it always matches the list.
    /// </summary>
    public int MemberCount { get { return PartyMemberList.Count; } }
    public long InstanceId { get; set; }
    public int LeaderId { get; set; }
    public List<PartyMember> PartyMemberList { get; set; } = new List<PartyMember>();

    public PartyMember GetPartyMember(int nAccountHeroId)
    {
        // Returns null when no member has that id.
        return PartyMemberList.Find(a => a.AccountHeroId == nAccountHeroId);
    }

    public bool IsLeader(int nAccountHeroId)
    {
        return LeaderId == nAccountHeroId;
    }

    public void ChangePartyMaster(int nAccountHeroId)
    {
        // Only the id changes; nothing checks that the new leader is in PartyMemberList.
        LeaderId = nAccountHeroId;
    }

    public void RemovePartyMember(int nAccountHeroId)
    {
        // Removes every member with that id, and an unknown id does nothing. LeaderId is left
        // unchanged, even if it named the removed member.
        PartyMemberList.RemoveAll(a => a.AccountHeroId == nAccountHeroId);
    }
}
