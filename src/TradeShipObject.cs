/// <summary>
/// The immutable placement of one object in a trade-ship mission. The tradition and advanced flag
/// select the variant, and the object links to a monster id and a step id at an x/y/z position. It
/// also records whether a hit message may be shown and the interval between displays. All of these
/// are fixed at construction.
/// </summary>
public class TradeShipObject
{
	public TradeShipObject(int nTradition, bool bIsAdvanced, int nObjectId, int nMonsterId, float fXPosition, float fYPosition, float fZPosition, int nStepId, bool bHitMessageDisplayable, int nHitMessageDisplayInterval)
	{
		this.Tradition = nTradition;
		IsAdvanced = bIsAdvanced;
		ObjectId = nObjectId;
		MonsterId = nMonsterId;
		XPosition = fXPosition;
		YPosition = fYPosition;
		ZPosition = fZPosition;
		StepId = nStepId;
		HitMessageDisplayable = bHitMessageDisplayable;
		HitMessageDisplayInterval = nHitMessageDisplayInterval;
	}

	public int Tradition { get; private set; }

	public bool IsAdvanced { get; private set; }

	public int ObjectId { get; private set; }

	public int MonsterId { get; private set; }

	public float XPosition { get; private set; }

	public float YPosition { get; private set; }

	public float ZPosition { get; private set; }

	public int StepId { get; private set; }

	public bool HitMessageDisplayable { get; private set; }

	public int HitMessageDisplayInterval { get; private set; }
}
