/// <summary>
/// Item rank (grade) values, as the game code names them: the grade numbers of PopupEnchantControl's colour table,
/// which PopupUltimateEnchantControl repeats under these names (1 white, 4 rare, 5 perfect, 6 green, 7 pink, 8 red,
/// 9 blue, 10 orange, 17 origin).
/// </summary>
public enum EnumItemRank
{
    COMMON = 1,
    RARE = 4,
    PERFECT = 5,
    CRAZY = 6,
    PARAGON = 7,
    EPIC = 8,
    AWAKEN = 9,
    MYTH = 10,
    ORIGIN = 17,
}
