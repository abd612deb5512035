// Stands in for the Unity engine: ParticleSystem (keeps its settings and play state; nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		readonly ShapeModule m_shape = new ShapeModule();
		readonly EmissionModule m_emission = new EmissionModule();
		public bool isPlaying { get; private set; } = true;
		/// <summary>
		/// In this stub, Play only sets the flag. Unity's Play also starts the child particle
		/// systems by default.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public ShapeModule shape { get { return m_shape; } }
		public EmissionModule emission { get { return m_emission; } }

		public class ShapeModule
		{
			public bool enabled { get; set; }
			public ParticleSystemShapeType shapeType { get; set; }
			public SkinnedMeshRenderer skinnedMeshRenderer { get; set; }
		}
		public class EmissionModule
		{
			public bool enabled { get; set; }
			public ParticleSystemEmissionType type { get; set; }
			public MinMaxCurve rate { get; set; }
		}
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}
	}
	public enum ParticleSystemShapeType { Sphere = 0, Box = 5, Mesh = 6, SkinnedMeshRenderer = 14 }
	public enum ParticleSystemEmissionType { Time = 0, Distance = 1 }
}
