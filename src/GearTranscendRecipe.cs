/// <summary>
/// Read-only requirements for transcending one grade: gold, a shine orichalcum item and count, a
/// jewel item and count, and a success rate. Each item id comes before its count, and all seven int
/// arguments are copied into the properties with the same names.
/// </summary>
public class GearTranscendRecipe
{
    public GearTranscendRecipe(int nGrade, int nGold, int nShineOrichalcumId, int nShineOrichalcumCount, int nJewelId, int nJewelCount, int nSuccessRate)
    {
        Grade = nGrade;
        Gold = nGold;
        ShineOrichalcumId = nShineOrichalcumId;
        ShineOrichalcumCount = nShineOrichalcumCount;
        JewelId = nJewelId;
        JewelCount = nJewelCount;
        SuccessRate = nSuccessRate;
    }

    public int Grade { get; private set; }
    public int Gold { get; private set; }
    public int ShineOrichalcumId { get; private set; }
    public int ShineOrichalcumCount { get; private set; }
    public int JewelId { get; private set; }
    public int JewelCount { get; private set; }
    public int SuccessRate { get; private set; }
}
