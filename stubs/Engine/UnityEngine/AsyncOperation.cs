// Stands in for the Unity engine: AsyncOperation (a coroutine yielding it waits until isDone).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		public virtual bool isDone { get { return m_done; } }
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
