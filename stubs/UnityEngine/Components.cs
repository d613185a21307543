// Stand-in for Unity's built-in components (not the real engine): Renderer, SpriteRenderer, Animator, AudioSource, ParticleSystem, Camera, Canvas.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        /// <summary>World box: centred on the object, one unit scaled by the object's world scale.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public struct AnimatorStateInfo { }

    /// <summary>Keeps the played state and parameter values; there is no state machine behind it.</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public void Play(int stateNameHash) { state = stateNameHash.ToString(); }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class AudioSource : Behaviour
    {
        float started_at;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>True from Play() until the clip's length has passed (a blank clip has length 0).</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime < started_at + clip.length);
        public void Play() { playing = true; started_at = Time.unscaledTime; }
    }

    public class ParticleSystem : Component
    {
        public int maxParticles { get; set; } = 1000;
    }

    public class Camera : Behaviour
    {
        /// <summary>First enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (!go.destroyed && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        /// <summary>Screen and world share one space here: the point comes back unchanged.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
