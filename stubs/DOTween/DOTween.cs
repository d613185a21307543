// Stand-in for DG.Tweening (not the real library): nothing is animated, so a sequence is finished at once and its callbacks run when added.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public abstract class Tween
    {
        public float timeScale = 1f;

        public void Kill(bool complete = false) { }
        public void Play() { }
    }

    public sealed class Sequence : Tween
    {
        public Sequence Append(Tween t) { return this; }
        public Sequence AppendInterval(float interval) { return this; }

        /// <summary>Nothing waits before it, so the callback runs now.</summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            callback();
            return this;
        }

        /// <summary>The sequence is already complete, so the callback runs now.</summary>
        public Sequence OnComplete(TweenCallback action)
        {
            action();
            return this;
        }
    }
}
