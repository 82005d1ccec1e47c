// Stand-in for the DOTween tween library (DG.Tweening): the scripts only create an instance.
namespace DG.Tweening {
	public class DOTween { }
}
