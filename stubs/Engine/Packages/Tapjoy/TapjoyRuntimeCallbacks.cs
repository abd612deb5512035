// Stands in for the Tapjoy SDK (TapjoyUnity.TapjoyRuntimeCallbacks): callbacks the SDK asks the game for.
namespace TapjoyUnity
{
	public abstract class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId() { return string.Empty; }
	}
}
