using UnityEngine;

/// <summary>
/// Recommended power per Tradition level; BestDamage starts at 0 until SetBestDamage is called.
/// </summary>
public class BossAnnihilationDifficulty 
{
	public BossAnnihilationDifficulty(int nTradition, int nRecommendPower)
	{
		this.Tradition = nTradition;
		RecommendPower = nRecommendPower;
	}

	/// <summary>
	/// 전투전통D
	/// </summary>
	public int Tradition
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 추천 전투력
	/// </summary>
	public int RecommendPower
	{
		get;
		private set;
	}

	/// <summary>
	/// 최고 딜량
	/// </summary>
	public int BestDamage
	{
		get;
		private set;
	}

	public void SetBestDamage (int nBestDamage)
	{
		BestDamage = nBestDamage;
	}
}
