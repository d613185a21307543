// Stand-in for Unity's inspector/serialization attributes (not the real engine): SerializeField and HideInInspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
