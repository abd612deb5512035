/// <summary>
/// 시스템 메시지 ID (SystemMessage.MessageId)
/// </summary>
public enum SystemMessageId
{
    GuildBattlefieldLeadToVictory = 1,
    TeamBattlefield_Team_Raised = 2,
    TournamentArenaWinner = 3,
}
