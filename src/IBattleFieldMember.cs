/*
 * Implementers receive a whole battlefield member list in one update call.
 */
using System.Collections.Generic;

public interface IBattleFieldMember
{
    void UpdateBattleFieldMember(List<BattleFieldMember> battleFieldMemberList);
}
