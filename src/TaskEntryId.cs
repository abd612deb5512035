/// <summary>
/// Task (assignment) entry ids, as the assignment board numbers them (GameUI.GetPastAssignmentCount's cases:
/// 1 exp dungeon ... 22 arena trial).
/// </summary>
public enum TaskEntryId
{
    ExpDungeon = 1,
    DailyQuest = 2,
    AnkouTomb = 3,
    TradeShip = 4,
    SuppressionQuest = 5,
    GoldDungeon = 6,
    CursedDock = 7,
    BossAnnihilation = 13,
    ActualTraining = 14,
    Arena = 15,
    SecretChamber = 16,
    FallenCity = 17,
    FightOfHonor = 18,
    GouthanMine = 19,
    TeamBattlefield = 20,
    GuildBattlefield = 21,
    TournamentArenaTrial = 22,
}
