// Stands in for the DOTween package (DG.Tweening.RotateMode): how a rotation tween reaches its end angles.
namespace DG.Tweening
{
	public enum RotateMode
	{
		Fast = 0,
		FastBeyond360 = 1,
	}
}
