// Stand-in for Unity's asset types (not the real engine): blank Sprite, AudioClip, RuntimeAnimatorController, Texture, Texture2D, StateMachineBehaviour.
namespace UnityEngine
{
    public class Sprite : Object { internal Sprite() { } }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object { internal RuntimeAnimatorController() { } }

    public class Texture : Object
    {
        internal Texture() { }
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels = new Color[0];
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
    }

    /// <summary>Animator state script; the stand-in Animator has no state machine, so it is never called.</summary>
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
