/*
 * Subclasses the runtime callbacks so that the user-id override returns an empty string.
 */
namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId ()
        {
            return string.Empty;
        }   
    }
}
