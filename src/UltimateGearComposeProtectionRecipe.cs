using UnityEngine;

/// <summary>
/// A protection item recipe of the ultimate gear compose, chosen by the fail rate it covers.
/// </summary>
public class UltimateGearComposeProtectionRecipe
{
	public UltimateGearComposeProtectionRecipe(int failRate, int protectionItemId, int protectionItemCount)
	{
		FailRate = failRate;
		ProtectionItemId = protectionItemId;
		ProtectionItemCount = protectionItemCount;
	}

	public int FailRate { get; private set; }

	public int ProtectionItemId { get; private set; }

	public int ProtectionItemCount { get; private set; }
}
