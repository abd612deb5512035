/// <summary>
/// Task entry id values, as the game code names them.
/// </summary>
public enum TaskEntryId
{
    ActualTraining,
    AnkouTomb,
    Arena,
    BossAnnihilation,
    CursedDock,
    DailyQuest,
    ExpDungeon,
    FallenCity,
    FightOfHonor,
    GoldDungeon,
    GouthanMine,
    GuildBattlefield,
    SecretChamber,
    SuppressionQuest,
    TeamBattlefield,
    TournamentArenaTrial,
    TradeShip,
}
