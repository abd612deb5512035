// Stands in for the Unity engine: SceneManagement.Scene (a handle to a loaded scene).
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int m_handle;
		internal SceneManager.SceneData Data { get { SceneManager.SceneData d; return SceneManager.s_all.TryGetValue(m_handle, out d) ? d : null; } }

		public string name { get { var d = Data; return d != null ? d.name : null; } }
		public int buildIndex { get { var d = Data; return d != null ? d.buildIndex : -1; } }
		public bool isLoaded { get { var d = Data; return d != null && d.loaded; } }

		public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
		public override bool Equals(object o) { return o is Scene && ((Scene)o).m_handle == m_handle; }
		public override int GetHashCode() { return m_handle; }
	}
}
