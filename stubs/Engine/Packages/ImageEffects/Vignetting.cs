// Stands in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects.Vignetting): a camera
// effect darkening and blurring the screen's edges; nothing is drawn here, so it only keeps its settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Vignetting : MonoBehaviour
	{
		public float intensity = 0.036f;
		public float blur;
	}
}
