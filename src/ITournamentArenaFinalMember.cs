/*
 * Implementers receive the full tournament final member list in one call.
 */
using System.Collections.Generic;

public interface ITournamentArenaFinalMember
{
    void UpdateTournamentArenaFinalMember(List<TournamentArenaFinalMember> tournamentArenaFinalMemberList);
}
