using UnityEngine;

/// <summary>
/// Powder yields for one bead-powder crafting step, at 1x and 10x.
/// </summary>
public class BeadMakeStep 
{
	public BeadMakeStep (int nStepId, int nMake1xBeadPowder, int nMake10xBeadPowder)
	{
		StepId = nStepId;
		Make1xBeadPowder = nMake1xBeadPowder;
		Make10xBeadPowder = nMake10xBeadPowder;
	}

	/// <summary>
	/// 보석가루제조 단계 id
	/// </summary>
	public int StepId
	{
		get;
		private set;
	}

	/// <summary>
	/// 보석가루 1배 제조량
	/// </summary>
	public int Make1xBeadPowder
	{
		get;
		private set;
	}

	/// <summary>
	/// 보석가루 10배 제조량
	/// </summary>
	public int Make10xBeadPowder
	{
		get;
		private set;
	}
}
