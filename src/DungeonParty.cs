/*
 * Holds one party from the dungeon party list: the constructor sets its id, master, required
 * battle power and member count, while MemberList and MemberMaxCount are filled in later.
 * SetMasterId switches the master and takes the new name from MemberList.
 */
using ClientCommon.PacketData;
using System.Collections.Generic;

/// <summary>
/// 던전 파티 모집 목록의 한 파티와 들어간 파티의 파티원
/// </summary>
public class DungeonParty
{
    public DungeonParty(long instanceId, int masterId, string masterName, int requiredBattlePower, int memberCount)
    {
        InstanceId = instanceId;
        MasterId = masterId;
        MasterName = masterName;
        RequiredBattlePower = requiredBattlePower;
        MemberCount = memberCount;
    }

    public long InstanceId { get; set; }
    public int MasterId { get; set; }
    public string MasterName { get; set; }
    public int MemberCount { get; set; }
    public List<PDAccountHero> MemberList { get; set; } = new List<PDAccountHero>();
    public int MemberMaxCount { get; set; }
    public int RequiredBattlePower { get; set; }

    /// <summary>
    /// 파티장을 바꾼다. 파티원 목록에 있으면 이름도 바꾼다.
    /// </summary>
    public void SetMasterId(int nMasterId)
    {
        MasterId = nMasterId;
        // If no member has that id, as with an empty MemberList, Find returns null and MasterName
        // keeps the previous master's name.
        PDAccountHero master = MemberList.Find(a => a.accountHeroId == nMasterId);
        if (master != null)
            MasterName = master.name;
    }
}
