using UnityEngine;
using LitJson;

/// <summary>
/// Player-killer penalty tier reached at RequiredPkPoint, with its drop factor and display color.
/// </summary>
public class ChaoticStep
{	
	public ChaoticStep (int nChaoticStepId, int nRequiredPkPoint, float fFactor, int nPkPoint, bool bPunishable, string sColorCode)
	{
		ChaoticStepId = nChaoticStepId;
		RequiredPkPoint = nRequiredPkPoint;
		Factor = fFactor;
		PkPoint =nPkPoint;
		Punishable = bPunishable;
		ColorCode = sColorCode;
	}

	/// <summary>
	/// 카오틱 단계 id
	/// </summary>
	public int ChaoticStepId
	{
		get;
		private set;
	}

	/// <summary>
	/// 단계에 도달하기 위한 필요 PK 포인트
	/// </summary>
	public int RequiredPkPoint
	{
		get;
		private set;
	}

	/// <summary>
	/// 카오틱 단계에 따른 드랍율 배율
	/// </summary>
	public float Factor
	{
		get;
		private set;
	}

	/// <summary>
	/// PK금지구역에서의 PK포인트 증가치 
	/// </summary>
	public int PkPoint
	{
		get;
		private set;
	}

	/// <summary>
	/// 이단계의 경우 Pk포인트가 깍이지 않는지 여부 
	/// </summary>
	public bool Punishable
	{
		get;
		private set;
	}

	/// <summary>
	/// 색상 코드
	/// </summary>
	public string ColorCode
	{
		get;
		private set;
	}
}
