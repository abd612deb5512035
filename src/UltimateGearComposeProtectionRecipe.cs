using UnityEngine;

/// <summary>
/// This is a MonoBehaviour, yet it is built with a constructor; Unity expects such components to be
/// added with AddComponent.
/// </summary>
public class UltimateGearComposeProtectionRecipe : MonoBehaviour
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
