/*
 * Implementers receive the full tournament trial member list in one call.
 */
using System.Collections.Generic;

public interface ITournamentArenaTrialMember
{
    void UpdateTournamentArenaTrialMember(List<TournamentArenaTrialMember> tournamentArenaTrialMemberList);
}
