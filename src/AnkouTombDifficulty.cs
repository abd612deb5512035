/// <summary>
/// One dungeon stage's recommended power, its rewards, and the best score reached so far.
/// </summary>
public class AnkouTombDifficulty
{
    public AnkouTombDifficulty(int nTradition, int nRecommendPower, int nExp, int nOwnGold, bool isAdvanced)
    {
        Tradition = nTradition;
        RecommendPower = nRecommendPower;
        Exp = nExp;
        OwnGold = nOwnGold;
        IsAdvanced = isAdvanced;
    }

    /// <summary>
    /// 안코무덤 티어(Read Only)
    /// </summary>
    public int Tradition { get; private set; }

    /// <summary>
    /// 추천 전투력(Read Only)
    /// </summary>
    public int RecommendPower { get; private set; }

    /// <summary>
    /// 보상 경험치(Read Only)
    /// </summary>
    public int Exp { get; private set; }

    /// <summary>
    /// 보상 골드(Read Only)
    /// </summary>
    public int OwnGold { get; private set; }

    /// <summary>
    /// 해당 unique 레벨(고급, 중급, 초급)에서 티어에 도전해서 얻은 최고 점수
    /// </summary>
    public int BestPoint { get; private set; }
	/// <summary>
    /// 고급 난이도 여부(Read Only)
    /// </summary>
	public bool IsAdvanced { get; private set; }

    /// <summary>
    /// 최고 점수 설정 및 갱신
    /// </summary>
    public void SetBestPoint(int nBestPoint)
    {
        // The value is stored without comparing it to the old one, so the caller decides what
        // counts as a new best.
        BestPoint = nBestPoint;
    }
}
