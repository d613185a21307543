// Stand-in for Unity UI's ContentSizeFitter and GridLayoutGroup (not the real library): components with no layout work, since nothing is drawn.
namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour { }

    public class GridLayoutGroup : MonoBehaviour { }
}
