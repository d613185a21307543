// Stand-in for DG.Tweening (not the real library): nothing is animated, so a sequence only keeps its timeScale.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public sealed class Sequence
    {
        public float timeScale = 1f;
    }
}
