// Stand-in for Spine, Spine.Unity, JsonFx.Json and UnityEngine.Serialization (not the real libraries): the game imports these namespaces but uses none of their types.
namespace Spine
{
    internal static class NamespaceMarker { }
}

namespace Spine.Unity
{
    internal static class NamespaceMarker { }
}

namespace JsonFx.Json
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker { }
}
