/// <summary>
/// Player location values, as the game code names them.
/// </summary>
public enum PlayerLocation
{
    None = 0,
    Undefined,
    AbyssTower,
    ActualTraining,
    AnkouTomb,
    Arena,
    AuctionHouse,
    BossAnnihilation,
    CursedDock,
    Dungeon,
    ExpDungeon,
    FallenCity,
    FieldOfHonor,
    GoldDungeon,
    GouthanMine,
    GuildBattleField,
    GuildDungeon,
    PartyDungeon,
    Region,
    SecretChamber,
    SkyDungeon,
    TeamBattleField,
    TournamentArenaFinal,
    TournamentArenaTrial,
    Town,
    // The trade ship's quest target (TradeShipClearEventHandler compares it with the -8 TradeShipController tests).
    TradeShip = -8,
}
