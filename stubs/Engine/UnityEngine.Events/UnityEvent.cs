// Stands in for the Unity engine: UnityEngine.Events.UnityEvent and its generic forms; Invoke calls the listeners.
namespace UnityEngine.Events
{
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Call(d => ((UnityAction)d)()); }
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { Call(d => ((UnityAction<T0>)d)(arg0)); }
	}
}
