/*
 * Implementers receive a whole arena member list in one update call.
 */
using System.Collections.Generic;

public interface IArenaMember
{
    void UpdateArenaMember(List<ArenaMember> arenaMemberList);
}
